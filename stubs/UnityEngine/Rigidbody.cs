// Stand-in for the Unity engine: the 3D rigidbody that the debug scaffolding's wheel script
// turns (torque changes its angular velocity; nothing else is simulated in 3D).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + rotation() * torque * Time.fixedDeltaTime;
        }

        Quaternion rotation()
        {
            return transform.rotation;
        }
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }
}
