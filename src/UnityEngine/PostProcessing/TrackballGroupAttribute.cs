namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// A property attribute used for custom color wheels. Used for color grading. Wheels tagged
    /// with this attribute will appear on the same line when drawn in the inspector.
    /// </summary>
    public sealed class TrackballGroupAttribute : PropertyAttribute { }
}
