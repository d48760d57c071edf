/*
 * Extension methods that turn any object into an XML string with XmlSerializer and back again.
 * Both build the serializer from the type parameter T, and both rewrap only XmlException, adding
 * the type name.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Evmeria.IM.ClinicalAPI.DataMappings
{
    public static class XMLHelper
    {
        /// <summary>
        /// Output comes from a StringWriter, whose encoding is UTF-16, so the XML declaration names
        /// utf-16.
        /// </summary>
        public static string  ConvertClinicalObjToXml<T>(this T toSerialize)
        {
            string xml = null;

            try
            {
                using (StringWriter sw = new StringWriter())
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(sw, toSerialize);

                    xml = sw.ToString();
                }
            }
            catch (XmlException xEx)
            {
                throw new XmlException(string.Format("Failed to Serialise {0}", typeof(T)), xEx);
            }

            return xml;
        }

        /// <summary>
        /// targetObject only fixes T. Its contents are discarded and replaced by the newly
        /// deserialized instance, which is what the caller must use.
        /// </summary>
        public static T ConvertXmlToClinicalObj<T>(this T targetObject, string xmlToDeserialize)
        {
            try
            {
                using (StringReader sr = new StringReader(xmlToDeserialize))
                {
                    // DTDs are refused and no resolver is set, so a document with a DOCTYPE fails
                    // and nothing external is fetched while reading.
                    XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(sr, readerSettings))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                        targetObject = (T)xmlSerializer.Deserialize(reader);
                    }
                }
            }
            catch (XmlException xEx)
            {
                throw new XmlException(string.Format("Failed to Deserialise {0}", typeof(T)), xEx);
            }

            return targetObject;
        }
    }
}
