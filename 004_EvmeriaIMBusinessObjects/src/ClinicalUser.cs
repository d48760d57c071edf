namespace Evmeria.IM.BusinessObjects
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ClinicalUser
    {
        #region Fields

        private string _forenamesField;

        private string _surnameField;

        private string _roleField;

        private string _organisationIdField;

        private string _userIdField;

        #endregion // Fields

        #region Properties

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

        public string Role
        {
            get
            {
                return this._roleField;
            }
            set
            {
                this._roleField = value;
            }
        }

        public string OrganisationID
        {
            get
            {
                return this._organisationIdField;
            }
            set
            {
                this._organisationIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        #endregion // Properties
    }
}
