using System;
using System.Xml;

namespace App.Errors
{
    /// <summary>
    /// A mandatory child node or attribute is missing from an XML node.
    /// </summary>
    public class XmlNodeFormatException : Exception
    {
        public XmlNodeFormatException(XmlNode parent, string tag)
            : base(string.Format("'{0}' has no '{1}'", parent.Name, tag))
        {
        }
    }
}
