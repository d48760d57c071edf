/*
 * Part of the clinical system stand-in: the practice data it serves, read from Practice.xml, and
 * its own consultation types.
 */
using System;
using System.Xml.Serialization;
using Evmeria.IM.BusinessObjects;

namespace ClinicalSystem
{
    /// <summary>
    /// The consultation types a practice can offer.
    /// </summary>
    [Flags]
    public enum ConsultationTypes
    {
        None = 0,
        Surgery = 1,
        Telephone = 2,
        HomeVisit = 4,
        Video = 8
    }

    /// <summary>
    /// The practice the stand-in serves, as read from Practice.xml.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Practice
    {
        public string NatCode { get; set; }
        public ConsultationTypes ConsultationTypes { get; set; }
        public string LoggedOnUserID { get; set; }
        public ClinicalOrganisationCol ClinicalOrganisationCol { get; set; }
        public ClinicalUserCol ClinicalUserCol { get; set; }
        public ClinicalPatientCol ClinicalPatientCol { get; set; }
    }
}
