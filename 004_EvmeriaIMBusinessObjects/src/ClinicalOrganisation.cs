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
    public class ClinicalOrganisation : IClinicalOrganisation
    {
        #region Fields

        private string _nameField;

        private string _telephoneField;

        private Address _addressField;

        private string _primarySiteField;

        private string _currentSiteField;

        private string _organisationIdField;

        private static XmlSerializer _serializer;

        #endregion // Fields


        #region Constructors

        public ClinicalOrganisation()
        {
            this._addressField = new Address();
        }

        #endregion // Constructors


        #region Properties

        public string Name
        {
            get
            {
                return _nameField;
            }
            set
            {
                _nameField = value;
            }
        }

        public string Telephone
        {
            get
            {
                return _telephoneField;
            }
            set
            {
                _telephoneField = value;
            }
        }

        public Address Address
        {
            get
            {
                return _addressField;
            }
            set
            {
                _addressField = value;
            }
        }

        public string PrimarySite
        {
            get
            {
                return _primarySiteField;
            }
            set
            {
                _primarySiteField = value;
            }
        }

        public string CurrentSite
        {
            get
            {
                return _currentSiteField;
            }
            set
            {
                _currentSiteField = value;
            }
        }

        [XmlAttribute]
        public string OrganisationID
        {
            get
            {
                return _organisationIdField;
            }
            set
            {
                _organisationIdField = value;
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(ClinicalOrganisation));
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
        public static bool Deserialize(string xml, out ClinicalOrganisation obj, out Exception exception)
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

        public static bool Deserialize(string xml, out ClinicalOrganisation obj)
        {
            Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static ClinicalOrganisation Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return ((ClinicalOrganisation)(Serializer.Deserialize(XmlReader.Create(stringReader))));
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

        public static bool LoadFromFile(string fileName, out ClinicalOrganisation obj, out Exception exception)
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

        public static bool LoadFromFile(string fileName, out ClinicalOrganisation obj)
        {
            Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static ClinicalOrganisation LoadFromFile(string fileName)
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
