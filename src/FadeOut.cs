/*
 * Fades the object's sprite, raw image, image or text to transparent, checking them in that order
 * and using the first one present, and can drift the object upward as it fades. Alpha starts at
 * 255 and drops by duration each frame. On reaching zero it resets to 255 and, with HideAim, sets
 * the Crosshair under Canvas to ShowAimOnExit. With GameOver the object calls Market.GameOver
 * after 1.3 seconds and hides itself, and with SelfDestroy it hides itself after 3.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour {

	public string GameOverStatus = string.Empty;
	public float Speed = 3;
	public bool SelfDestroy = false;
	public bool ShowAimOnExit = false;
	public bool GameOver = false;
	public bool WaveCompleted = false;
	public bool HideAim = true;
	public bool GoUp = false;
	public float duration = 3;
	
	private float alpha = 255;
	
	private Color color;

	private SpriteRenderer spriteRenderer;
	private RawImage rawImage;
	private Image image;
	private Text text;


	public void Reset()
	{
		// Restores full opacity so a reused object starts its fade again.
		this.alpha = 255;
	}
	
	// Use this for initialization
	void Start () {
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		rawImage = GetComponent<RawImage>();
		image = GetComponent<Image>();
		text = GetComponent<Text>();

	    if (GameOver)
	    {
            // Start queues the first call, and the IsInvoking check in Update keeps a second one
            // from being queued while this one is pending.
            this.Invoke(nameof(ProcessInterstitial), 1.3f);
	    }

	    if (SelfDestroy)
	    {
	        this.Invoke(nameof(Deactivate), 3.5f);
	    }
    }

    void Update()
    {

        if (gameObject.activeSelf)
        {
        

        // Forced every frame while this object is active, so a paused time scale is undone for as
        // long as it shows.
        Time.timeScale = 1f;

            if(GameOver && !IsInvoking(nameof(ProcessInterstitial)))
            {
                // Queued only when none is pending, and the call hides the object, so each time it
                // is shown Market.GameOver fires once, 1.3 seconds later.
                this.Invoke(nameof(ProcessInterstitial), 1.3f);
            }

			if(HideAim)
			{

			}
	
			// The step is per frame, not per second: with duration 3, it takes 255 / 3 = 85 frames
			// to go from opaque to clear.
			alpha -= duration;
	
			if(spriteRenderer)
			{
				color = spriteRenderer.color;
				color.a = alpha / 255;
				spriteRenderer.color = color;
			}
			else if(rawImage)
			{
				color = rawImage.color;
				color.a = alpha / 255;
				rawImage.color = color;
			}
			else if(image)
			{
				color = image.color;
				color.a = alpha / 255;
				image.color = color;
			}
			else if(text)
			{
				color = text.color;
				color.a = alpha / 255;
				text.color = color;
			}
	
			if(GoUp)
			{
				transform.Translate(0 , Speed * Time.deltaTime, 0);
			}
	
			if(alpha <= 0)
			{
                alpha = 255;

                if (HideAim)
                {
                    Market.GetChild("Canvas", "Crosshair").SetActive(ShowAimOnExit);
                }

                if(GameOver)
                {
                }

                if (WaveCompleted)
                {
                    
                }

                if (SelfDestroy)
                {
                    
                }

			}
        }
	}

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void ProcessInterstitial()
    {
        Market.GameOver();
        Deactivate();
    }
}
