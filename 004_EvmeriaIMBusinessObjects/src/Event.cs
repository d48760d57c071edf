namespace Evmeria.IM.BusinessObjects
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Event
    {
        #region Fields

        private string _dateField;

        private ClinicalCode _clinicalCodeField;

        private string _eventIdField;

        #endregion // Fields


        #region Constructors

        public Event()
        {
            this._clinicalCodeField = new ClinicalCode();
        }

        #endregion // Constructors

        #region Properties

        public string Date
        {
            get
            {
                return this._dateField;
            }
            set
            {
                this._dateField = value;
            }
        }

        public ClinicalCode ClinicalCode
        {
            get
            {
                return this._clinicalCodeField;
            }
            set
            {
                this._clinicalCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EventID
        {
            get
            {
                return this._eventIdField;
            }
            set
            {
                this._eventIdField = value;
            }
        }

        #endregion // Properties
    }
}
