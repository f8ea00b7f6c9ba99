using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;
using Resources2;

namespace XmlAccess
{
    /// <summary>
    /// Every member takes object and casts it, so passing anything other than an XmlNode, or a
    /// non-string tag, throws InvalidCastException.
    /// </summary>
    internal static class XmlNodeExtensions
    {
        /// <summary>
        /// Gets mandatory children node by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Node tag.</param>
        /// <returns>Requested node.</returns>
        /// <exception cref="App.Errors.XmlNodeFormatException">Node not found exception.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlNode GetRequiredNode(this object @this, object tag)
        {
            // The indexer returns the first direct child element with this name, or null when
            // there is none. Deeper descendants are not searched.
            XmlNode node = (XmlNode)IndexNode(@this, tag);
            // A missing child is an error, never a null result. Every getter that goes through
            // this method therefore throws on an absent node.
            if (node == null) throw new App.Errors.XmlNodeFormatException((XmlNode)@this, (string)tag);
            return node;
        }

        /// <summary>
        /// Gets inner text of a mandatory children node by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Node tag.</param>
        /// <returns>Node content.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(this object @this, object tag) =>
            (string)InnerXmlOf(FindRequiredNode(@this, tag));

        /// <summary>
        /// Gets a number from a mandatory children node by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Node tag.</param>
        /// <returns>Node content as number.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDouble(this object @this, object tag) =>
            ParseDouble(InnerXmlOf(FindRequiredNode(@this, tag)), InvariantCulture());

        /// <summary>
        /// Gets a short integer from a mandatory children node by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Node tag.</param>
        /// <returns>Node content as short integer.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short GetInt16(this object @this, object tag) =>
            ParseInt16(InnerXmlOf(FindRequiredNode(@this, tag)), NumberStyles.Float, InvariantCulture());

        /// <summary>
        /// Gets a flag from a mandatory children node by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Node tag.</param>
        /// <returns>Node content as flag.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBool(this object @this, object tag)
        {
            // Surrounding whitespace is trimmed, then the text is compared exactly and
            // case-sensitively. Any text other than the two accepted values reads as false,
            // including empty content.
            string inner = (string)TrimString(InnerXmlOf(FindRequiredNode(@this, tag)));
            return StringEquals(inner, PayloadLoader.DecodePayloadText(23284)) || StringEquals(inner, PayloadLoader.DecodePayloadText(23290));
        }

        /// <summary>
        /// Gets a date from a mandatory children node by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Node tag.</param>
        /// <returns>Node content as date or null.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime? GetDateTimeOrNull(this object @this, object tag)
        {
            // A missing node still throws; only content that does not parse gives null.
            // DateTime.Parse here uses the current culture, unlike the numeric getters.
            string inner = GetRequiredNode(@this, tag).InnerXml;
            try { return DateTime.Parse(inner); } catch (FormatException) { return null; }
        }

        /// <summary>
        /// Gets mandatory attribute by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Attribute name.</param>
        /// <returns>Attribute value.</returns>
        /// <exception cref="App.Errors.XmlNodeFormatException">Attribute not found exception.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRequiredAttribute(this object @this, object tag)
        {
            // This expects an element node, since other node types have no attribute collection to
            // search.
            XmlAttribute attribute = (XmlAttribute)AttributeByName(AttributesOf(@this), tag);
            if (attribute == null) throw new App.Errors.XmlNodeFormatException((XmlNode)@this, (string)tag);

            // An attribute that is present but empty returns empty text rather than throwing.
            return (string)ValueOf(attribute);
        }

        /// <summary>
        /// Gets mandatory number attribute by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Attribute name.</param>
        /// <returns>Attribute value as number.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetAttributeDouble(this object @this, object tag) =>
            ParseDouble(AttributeText(@this, tag), InvariantCulture());

        /// <summary>
        /// Gets mandatory integer attribute by its' tag name.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Attribute name.</param>
        /// <returns>Attribute value as integer.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetAttributeInt32(this object @this, object tag) =>
            ParseInt32(AttributeText(@this, tag));

        /// <summary>
        /// Returns attribute date or DBNull.
        /// </summary>
        /// <param name="this">Parent node.</param>
        /// <param name="tag">Attribute name.</param>
        /// <returns>Date or DBNull.Value.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetAttributeDateTimeOrNull(this object @this, object tag)
        {
            // A missing attribute still throws. Only text that does not parse as a date gives
            // DBNull.Value, which can go straight into a data column.
            string text = (string)AttributeText(@this, tag);
            try { return ParseDateTime(text); }
            catch (FormatException) { return DBNull.Value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object IndexNode(object node, object tag) => ((XmlNode)node)[(string)tag];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FindRequiredNode(object node, object tag) => GetRequiredNode(node, tag);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InnerXmlOf(object node) => ((XmlNode)node).InnerXml;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvariantCulture() => CultureInfo.InvariantCulture;

        /// <summary>
        /// Invariant culture fixes '.' as the decimal separator whatever the device locale, so
        /// "1.5" reads as 1.5 everywhere. The default style also accepts thousands separators and
        /// exponents.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ParseDouble(object text, object provider) =>
            double.Parse((string)text, (IFormatProvider)provider);

        /// <summary>
        /// NumberStyles.Float allows surrounding whitespace, a sign, a decimal point and an
        /// exponent. The result must still be a whole number in -32768..32767, so "1e2" gives 100
        /// while "1.5" is rejected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ParseInt16(object text, NumberStyles styles, object provider) =>
            short.Parse((string)text, styles, (IFormatProvider)provider);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object text) => ((string)text).Trim();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object left, object right) => (string)left == (string)right;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AttributesOf(object node) => ((XmlNode)node).Attributes;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AttributeByName(object attributes, object name) =>
            ((XmlAttributeCollection)attributes)[(string)name];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ValueOf(object node) => ((XmlNode)node).Value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AttributeText(object node, object name) => GetRequiredAttribute(node, name);

        /// <summary>
        /// This uses the current culture and the plain integer style, unlike the invariant parsing
        /// of the other numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt32(object text) => int.Parse((string)text);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ParseDateTime(object text) => DateTime.Parse((string)text);
    }
}
