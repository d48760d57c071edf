// Uses the library as a COM client would: creates the factory, which reads its own settings, and
// prints the answers to a few requests.
using System;
using Evmeria.IM.BusinessObjects;
using Evmeria.IM.CIS;

EvmeriaCISProviderFactory factory = new EvmeriaCISProviderFactory();

Console.WriteLine("Functions:");
Console.WriteLine(factory.GetFunctions());
Console.WriteLine("Logged-on user's organisation:");
Console.WriteLine(factory.GetOrganisationXml(true));
Console.WriteLine("Users:");
Console.WriteLine(factory.GetUsersXml());
Console.WriteLine("Patients named Smith:");
Console.WriteLine(factory.PatientSearchXml(new PatientSearchParams { Surname = "smith" }));
Console.WriteLine("Record of NHS number 9449305552:");
Console.WriteLine(factory.GetPatientRecordXml("9449305552"));
