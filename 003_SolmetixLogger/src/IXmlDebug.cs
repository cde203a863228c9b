/*
 * Lets an implementer describe itself as one XmlNode, built from a supplied XmlDocument.
 */
using System.Xml;

namespace Solmetix.Logger
{
    public interface IXmlDebug
    {
        /// <summary>
        /// The document is passed in because new XmlNode instances are created through an
        /// XmlDocument.
        /// </summary>
        XmlNode ToXml(XmlDocument document);
    }
}
