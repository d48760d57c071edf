/*
 * Applies an XSLT stylesheet, given as text, to an XML string and returns the output as a string
 * without an XML declaration. Both inputs are parsed with no XmlResolver, and the stylesheet is
 * compiled afresh on every call.
 */
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace Evmeria.IM.ClinicalAPI.Transform
{
    public class XmlTransform
    {
        public string Execute(string xslt, string xmltoTransform, XsltArgumentList arguments)
        {
            string result;

            // Load the XSLT into a XmlDocument
            XmlDocument xslDoc = new XmlDocument();
            xslDoc.XmlResolver = null;
            // Malformed stylesheet or input text throws XmlException from LoadXml before any
            // transform is tried.
            xslDoc.LoadXml(xslt);

            // Load the XML into a XmlDocument
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmltoTransform);

            // Prepare the output
            StringBuilder sbOutput = new StringBuilder();

            XmlWriterSettings xws = new XmlWriterSettings{ OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sbOutput, xws))
            {
                // Create the XslCompiledTransform and load the stylesheet into it
                XslCompiledTransform xslComp = new XslCompiledTransform();
                // Load throws XsltException when the text is well-formed XML but not a valid
                // stylesheet.
                xslComp.Load(xslDoc);

                // Transform!
                xslComp.Transform(xmlDoc, arguments, writer);

                result = sbOutput.ToString();
            }

            return result;
        }
    }
}
