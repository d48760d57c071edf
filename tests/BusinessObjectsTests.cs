/*
 * Checks that an organisation collection comes back unchanged through the string form of Serialize
 * and Deserialize and through SaveToFile and LoadFromFile, and that loading a file that is gone
 * reports failure instead of throwing.
 */
using System.IO;
using Evmeria.IM.BusinessObjects;
using Xunit;

namespace Evmeria.IM.Tests
{
    public class BusinessObjectsTests
    {
        [Fact]
        public void AnObjectSurvivesSerializeAndSaveToFile()
        {
            ClinicalOrganisationCol organisations = new ClinicalOrganisationCol();
            organisations.ClinicalOrganisation.Add(new ClinicalOrganisation { OrganisationID = "A81001", Name = "Riverside" });
            // Address is already set on a new ClinicalOrganisation, so its post code can be
            // written without creating one first.
            organisations.ClinicalOrganisation[0].Address.PostCode = "NT1 1AA";

            ClinicalOrganisationCol copy = ClinicalOrganisationCol.Deserialize(organisations.Serialize());
            Assert.Equal("NT1 1AA", Assert.Single(copy.ClinicalOrganisation).Address.PostCode);

            string fileName = Path.GetTempFileName();
            organisations.SaveToFile(fileName);
            Assert.True(ClinicalOrganisationCol.LoadFromFile(fileName, out ClinicalOrganisationCol loaded));
            Assert.Equal("Riverside", loaded.ClinicalOrganisation[0].Name);
            File.Delete(fileName);
            // With the file deleted, LoadFromFile returns false and sets the out value to null.
            Assert.False(ClinicalOrganisationCol.LoadFromFile(fileName, out loaded));
            Assert.Null(loaded);
        }
    }
}
