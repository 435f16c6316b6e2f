using System.Xml;

namespace PlistCS {
    /// <summary>
    /// The plist type.
    /// </summary>
    public enum plistType {
        /// <summary>
        /// Binary and Xml name the two plist encodings; Auto names neither.
        /// </summary>
        Auto,
        Binary,
        Xml
    }
}
