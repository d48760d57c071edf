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
    public class ClinicalUserCol : IClinicalUserCol
    {
        #region Fields

        private System.Collections.Generic.List<ClinicalUser> _clinicalUserField;

        private static XmlSerializer _serializer;

        #endregion // Fields

        #region Constructors

        public ClinicalUserCol()
        {
            this._clinicalUserField = new System.Collections.Generic.List<ClinicalUser>();
        }

        #endregion // Constructors

        #region Properties

        [System.Xml.Serialization.XmlElementAttribute("ClinicalUser")]
        public System.Collections.Generic.List<ClinicalUser> ClinicalUser
        {
            get
            {
                return this._clinicalUserField;
            }
            set
            {
                this._clinicalUserField = value;
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(ClinicalUserCol));
                }
                return _serializer;
            }
        }
        #endregion // Properties

        #region Methods

        #region Serialize/Deserialize

        public static ClinicalUserCol Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return ((ClinicalUserCol)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
        }
        #endregion // Serialize/Deserialize

        #endregion // Methods
    }
}
