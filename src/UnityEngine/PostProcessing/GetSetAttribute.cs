using UnityEngine;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// A property attribute used for custom get/set calls.
    /// </summary>
    /// <example>
    /// <code>
    /// [GetSet("MyProperty")]
    /// public bool MyProperty
    /// {
    ///     get { return m_MyProperty; }
    ///     set
    ///     {
    ///         // Do action specific to MyProperty...
    ///         m_MyProperty = value;
    ///     }
    /// }
    /// </code>
    /// </example>
    public sealed class GetSetAttribute : PropertyAttribute
    {
        /// <summary>
        /// The name of the property. Used internally to bind the right drawer to the (de)serialized
        /// value.
        /// </summary>
        public readonly string name;

        /// <summary>
        /// A public mutable flag on an otherwise read-only attribute. This class never sets it, so
        /// any change comes from code that reads the attribute.
        /// </summary>
        public bool dirty;

        /// <summary>
        /// Specifies a custom get/set block to let you intercept changes to this field.
        /// </summary>
        /// <param name="name">the name of the property</param>
        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }
}
