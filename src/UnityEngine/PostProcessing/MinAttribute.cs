namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// A property attribute used for enforcing a lower bound on a numeric value.
    /// </summary>
    /// <example>
    /// <code>
    /// public class MyBehaviour : MonoBehaviour
    /// {
    ///     [Min(0f)]
    ///     public float power;
    /// }
    /// </code>
    /// </example>
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// The minimum allowed value for this field.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// Specifies a lower bound for this field.
        /// </summary>
        /// <param name="min">the minimum allowed value for this field</param>
        public MinAttribute(float min) { this.min = min; }
    }
}
