/*
 * The arrow keys apply torque about the rigidbody's local X axis. Every frame, the resulting spin
 * is written to a material's _MotionAmount shader property.
 */
using UnityEngine;

// Basic wheel behavior for the motion vector demo

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start () 
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap to 100 rad/s, and the same 100 later scales the shader value.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update () 
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);            

        // Negated and scaled so that full speed maps to 1. For example, an angular velocity x of
        // -30 gives 0.3, which the clamp then lowers to 0.25.
        float wheelAmount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(wheelAmount, -0.25f, 0.25f));
    }

    /// <summary>
    /// Looks up the property ID once, so SetFloat avoids a string lookup every frame.
    /// </summary>
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
