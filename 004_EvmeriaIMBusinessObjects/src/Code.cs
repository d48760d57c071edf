namespace Evmeria.IM.BusinessObjects
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.36403")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Code
    {

        private string _codingSchemeField;

        private string _codingSchemeVersionField;

        private string _codingSchemeNameField;

        private string _codingSchemeDescriptionField;

        private string _valueField;

        public string CodingScheme
        {
            get
            {
                return _codingSchemeField;
            }
            set
            {
                _codingSchemeField = value;
            }
        }

        public string CodingSchemeVersion
        {
            get
            {
                return _codingSchemeVersionField;
            }
            set
            {
                _codingSchemeVersionField = value;
            }
        }

        public string CodingSchemeName
        {
            get
            {
                return _codingSchemeNameField;
            }
            set
            {
                _codingSchemeNameField = value;
            }
        }

        public string CodingSchemeDescription
        {
            get
            {
                return _codingSchemeDescriptionField;
            }
            set
            {
                _codingSchemeDescriptionField = value;
            }
        }

        public string Value
        {
            get
            {
                return _valueField;
            }
            set
            {
                _valueField = value;
            }
        }
    }
}
