namespace Evmeria.IM.BusinessObjects
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.36403")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Address
    {

        private string _line1Field;

        private string _line2Field;

        private string _line3Field;

        private string _line4Field;

        private string _line5Field;

        private string _postCodeField;

        public string Line1
        {
            get
            {
                return _line1Field;
            }
            set
            {
                _line1Field = value;
            }
        }

        public string Line2
        {
            get
            {
                return _line2Field;
            }
            set
            {
                _line2Field = value;
            }
        }

        public string Line3
        {
            get
            {
                return _line3Field;
            }
            set
            {
                _line3Field = value;
            }
        }

        public string Line4
        {
            get
            {
                return _line4Field;
            }
            set
            {
                _line4Field = value;
            }
        }

        public string Line5
        {
            get
            {
                return _line5Field;
            }
            set
            {
                _line5Field = value;
            }
        }

        public string PostCode
        {
            get
            {
                return _postCodeField;
            }
            set
            {
                _postCodeField = value;
            }
        }
    }
}
