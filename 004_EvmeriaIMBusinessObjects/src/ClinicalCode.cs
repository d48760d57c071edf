namespace Evmeria.IM.BusinessObjects
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Evmeria.IM.Interfaces;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ClinicalCode : IClinicalCode
    {
        #region Fields

        private Code _codeField;

        private string _episodicityField;

        private string _valueField;

        private string _unitsField;

        private Problem _problemField;

        private string _testField;

        private static XmlSerializer _serializer;

        #endregion // Fields


        #region Constructors

        public ClinicalCode()
        {
            this._problemField = new Problem();
            this._codeField = new Code();
        }

        #endregion // Constructors

        #region Properties

        public Code Code
        {
            get
            {
                return this._codeField;
            }
            set
            {
                this._codeField = value;
            }
        }

        public string Episodicity
        {
            get
            {
                return this._episodicityField;
            }
            set
            {
                this._episodicityField = value;
            }
        }

        public string Value
        {
            get
            {
                return this._valueField;
            }
            set
            {
                this._valueField = value;
            }
        }

        public string Units
        {
            get
            {
                return this._unitsField;
            }
            set
            {
                this._unitsField = value;
            }
        }

        public Problem Problem
        {
            get
            {
                return this._problemField;
            }
            set
            {
                this._problemField = value;
            }
        }

        public string Test
        {
            get
            {
                return this._testField;
            }
            set
            {
                this._testField = value;
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(ClinicalCode));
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
        public static bool Deserialize(string xml, out ClinicalCode obj, out Exception exception)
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

        public static bool Deserialize(string xml, out ClinicalCode obj)
        {
            Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static ClinicalCode Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return ((ClinicalCode)(Serializer.Deserialize(XmlReader.Create(stringReader))));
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

        public static bool LoadFromFile(string fileName, out ClinicalCode obj, out Exception exception)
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

        public static bool LoadFromFile(string fileName, out ClinicalCode obj)
        {
            Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static ClinicalCode LoadFromFile(string fileName)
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
