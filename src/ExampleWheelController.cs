/*
 * Spins a rigidbody wheel with torque from the up and down arrow keys each frame, and writes its
 * clamped spin speed into a material float on an optional renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // I wan't this wheel to spin fast!
        m_Rigidbody.maxAngularVelocity = 100f;

    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // The x angular velocity is scaled down and its sign flipped: -40 rad/s gives 0.4, which
        // the clamp then cuts to 0.25.
        var angularSpeed = -m_Rigidbody.angularVelocity.x / 100f;;
        if(motionVectorRenderer) motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(angularSpeed, -0.25f, 0.25f));
    }

    static class Uniforms
    {
        /// <summary>
        /// Looked up once, so each frame's SetFloat uses a cached property ID rather than the
        /// string.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
