namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// A property attribute used for custom color wheels. Used for color grading.
    /// </summary>
    public sealed class TrackballAttribute : PropertyAttribute
    {
        /// <summary>
        /// An optional method name (must be implemented within the same scope as the field with the
        /// [Trackball] attribute) to hook a method to the trackball's OnGUI callback.
        /// </summary>
        public readonly string method;

        /// <summary>
        /// Hooks a custom color wheel (or trackball) to a field.
        /// </summary>
        /// <param name="method">An optional method to hook a method to the trackball's OnGUI callback</param>
        public TrackballAttribute(string method) { this.method = method; }
    }
}
