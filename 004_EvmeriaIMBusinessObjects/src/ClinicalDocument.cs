namespace Evmeria.IM.BusinessObjects
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ClinicalDocument
    {
        #region Fields

        private string _filenameField;

        private string _locationField;

        private string _recordStateField;

        private string _documentIdField;

        private static XmlSerializer _serializer;

        #endregion // Fields


        #region Properties

        public string Filename
        {
            get
            {
                return this._filenameField;
            }
            set
            {
                this._filenameField = value;
            }
        }

        public string Location
        {
            get
            {
                return this._locationField;
            }
            set
            {
                this._locationField = value;
            }
        }

        public string RecordState
        {
            get
            {
                return this._recordStateField;
            }
            set
            {
                this._recordStateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DocumentID
        {
            get
            {
                return this._documentIdField;
            }
            set
            {
                this._documentIdField = value;
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(ClinicalDocument));
                }
                return _serializer;
            }
        }
        #endregion // Properties

        #region Methods

        #region Serialize/Deserialize

        /// <summary>
        /// Serialize the object to an XML string
        /// </summary>
        /// <returns>XML string</returns>
        public virtual string Serialize()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (StreamReader xmlStream = new StreamReader(memoryStream))
                {
                    return xmlStream.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Deserializes a xml string
        /// </summary>
        /// <param name="xml">XML string to deserialize</param>
        /// <param name="obj">Output object</param>
        /// <param name="exception">Exception output</param>
        /// <returns>true if successful</returns>
        public static bool Deserialize(string xml, out ClinicalDocument obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out ClinicalDocument obj)
        {
            Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static ClinicalDocument Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return ((ClinicalDocument)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;

            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            string xmlString = Serialize();
            FileInfo xmlFile = new FileInfo(fileName);
            using (StreamWriter streamWriter = xmlFile.CreateText())
            {
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
        }

        public static bool LoadFromFile(string fileName, out ClinicalDocument obj, out Exception exception)
        {
            exception = null;
            obj = null;

            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out ClinicalDocument obj)
        {
            Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static ClinicalDocument LoadFromFile(string fileName)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (StreamReader streamReader = new StreamReader(fileStream))
            {
                string xmlString = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();

                return Deserialize(xmlString);
            }
        }
        #endregion // Serialize/Deserialize

        #endregion // Methods
    }
}
