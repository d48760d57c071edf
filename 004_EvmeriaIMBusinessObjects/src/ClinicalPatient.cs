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
    public class ClinicalPatient : IClinicalPatient, IClinicalPatientDemographics, IClinicalPatientClinicalEvents, IClinicalPatientAppointments
    {
        #region Fields

        private string _nhsNumberField;

        private string _forenamesField;

        private string _surnameField;

        private string _dateOfBirthField;

        private string _sexField;

        private Address _addressField;

        private Clinical _clinicalField;

        private ClinicalDocumentCol _clinicalDocumentColField;

        private System.Collections.Generic.List<Appointment> _appointmentField;

        private string _patientIdField;

        private static XmlSerializer _serializer;

        #endregion // Fields


        #region Constructors

        public ClinicalPatient()
        {
            this._addressField = new Address();
            this._clinicalField = new Clinical();
            this._clinicalDocumentColField = new ClinicalDocumentCol();
            this._appointmentField = new System.Collections.Generic.List<Appointment>();
        }

        #endregion // Constructors

        #region Properties

        public string NHSNumber
        {
            get
            {
                return this._nhsNumberField;
            }
            set
            {
                this._nhsNumberField = value;
            }
        }

        public string Forenames
        {
            get
            {
                return this._forenamesField;
            }
            set
            {
                this._forenamesField = value;
            }
        }

        public string Surname
        {
            get
            {
                return this._surnameField;
            }
            set
            {
                this._surnameField = value;
            }
        }

        public string DateOfBirth
        {
            get
            {
                return this._dateOfBirthField;
            }
            set
            {
                this._dateOfBirthField = value;
            }
        }

        public string Sex
        {
            get
            {
                return this._sexField;
            }
            set
            {
                this._sexField = value;
            }
        }

        public Address Address
        {
            get
            {
                return this._addressField;
            }
            set
            {
                this._addressField = value;
            }
        }

        public Clinical Clinical
        {
            get
            {
                return this._clinicalField;
            }
            set
            {
                this._clinicalField = value;
            }
        }

        public ClinicalDocumentCol ClinicalDocumentCol
        {
            get
            {
                return this._clinicalDocumentColField;
            }
            set
            {
                this._clinicalDocumentColField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Appointment")]
        public System.Collections.Generic.List<Appointment> Appointment
        {
            get
            {
                return this._appointmentField;
            }
            set
            {
                this._appointmentField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PatientID
        {
            get
            {
                return this._patientIdField;
            }
            set
            {
                this._patientIdField = value;
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new XmlSerializer(typeof(ClinicalPatient));
                }
                return _serializer;
            }
        }
        #endregion // Properties

        #region Methods

        #region Serialize/Deserialize

        public static ClinicalPatient Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return ((ClinicalPatient)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
        }
        #endregion // Serialize/Deserialize

        #endregion // Methods
    }
}
