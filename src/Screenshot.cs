/*
 * A right-click saves a screenshot at 5x resolution. The file number comes from a PlayerPrefs
 * counter, "n", that carries over between sessions.
 */
using UnityEngine;

public class Screenshot : MonoBehaviour {	
	
int n;	
	
void Start () {
n = PlayerPrefs.GetInt("n") + 1;
}

void Update () {
if(Input.GetMouseButtonDown(1) ) {
	ScreenCapture.CaptureScreenshot( "D:/Screenshots/"+n+".png" , 5);	
	n++;
	PlayerPrefs.SetInt("n", n);
}
}
}
