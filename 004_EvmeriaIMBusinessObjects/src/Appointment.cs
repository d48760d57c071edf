namespace Evmeria.IM.BusinessObjects
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Appointment
    {
        #region Fields

        private string _startDateField;

        private string _startTimeField;

        private string _userIdField;

        private string _appointmentIdField;

        #endregion // Fields

        #region Properties

        public string StartDate
        {
            get
            {
                return this._startDateField;
            }
            set
            {
                this._startDateField = value;
            }
        }

        public string StartTime
        {
            get
            {
                return this._startTimeField;
            }
            set
            {
                this._startTimeField = value;
            }
        }

        public string UserID
        {
            get
            {
                return this._userIdField;
            }
            set
            {
                this._userIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AppointmentID
        {
            get
            {
                return this._appointmentIdField;
            }
            set
            {
                this._appointmentIdField = value;
            }
        }

        #endregion // Properties
    }
}
