namespace Evmeria.IM.BusinessObjects
{
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Evmeria.IM.Interfaces;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ClinicalPatientCol : IClinicalPatientCol
    {
        #region Fields

        private System.Collections.Generic.List<ClinicalPatient> _clinicalPatientField;

        private static XmlSerializer _serializer;

        #endregion // Fields

        #region Constructors

        public ClinicalPatientCol()
        {
            this._clinicalPatientField = new System.Collections.Generic.List<ClinicalPatient>();
        }

        #endregion // Constructors

        #region Properties

        [System.Xml.Serialization.XmlElementAttribute("ClinicalPatient")]
        public System.Collections.Generic.List<ClinicalPatient> ClinicalPatient
        {
            get
            {
                return this._clinicalPatientField;
            }
            set
            {
                this._clinicalPatientField = value;
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(ClinicalPatientCol));
                }
                return _serializer;
            }
        }
        #endregion // Properties

        #region Methods

        #region Serialize/Deserialize

        public static ClinicalPatientCol Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return ((ClinicalPatientCol)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
        }
        #endregion // Serialize/Deserialize

        #endregion // Methods
    }
}
