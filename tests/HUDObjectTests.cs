/*
 * xUnit tests for HUDObject records. Each test logs on, opens its own object space, and builds
 * records either linked to a stay made by NewStay or with no stay. The tests check the values
 * filled in when a record is created or given a stay, the Save rule messages gathered by Broken,
 * the UserFriendlyException thrown at commit for entry, exit and follow-up order, and which
 * editors are enabled in a shown detail view.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.HUDObjects;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models.Stays;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Validation;
using MilaRix.Models;
using Xunit;

namespace Tests.HUDObjectJobs
{
    /// <summary>
    /// xUnit runs the tests of one named collection one after another, never in parallel, so these
    /// tests don't run alongside others sharing the "Application" collection.
    /// </summary>
    [Collection("Application")]
    public class HUDObjectTests
    {
        /// <summary>An emergency shelter stay of a person with a first name, date of birth, zip code, race and gender, a refused ethnicity, and no SSN.</summary>
        static Stay NewStay(IObjectSpace os)
        {
            // The person is created in the caller's object space, so a single commit saves the
            // person, the stay and any records made on that stay.
            var person = os.CreateObject<GenericPerson>();
            person.FirstName = "Ann";
            person.LastName = "Lee";
            person.DateOfBirth = new DateTime(1990, 5, 1);
            // Address is written to without being created here, so this relies on a new
            // GenericPerson already having one.
            person.Address.ZipCode = "12345";
            person.Race = os.CreateObject<Race>();
            person.Race.Name = "White";
            person.Gender = os.CreateObject<Gender>();
            person.Gender.Name = "Female";
            person.EthnicOrigin = os.CreateObject<EthnicOrigin>();
            // This refused ethnicity is what the first test expects to become
            // EthnicityCategory.ClientRefused with the type ClientRefused.
            person.EthnicOrigin.Name = "Client Refused";
            var stay = os.CreateObject<Stay>();
            stay.GenericPerson = person;
            stay.StayType = os.CreateObject<StayType>();
            stay.StayType.Name = "Emergency Shelter";
            // These two times become the records' information dates: 2024-03-01 09:00 for an
            // entry, 2024-04-01 09:00 for an exit. The second test's order checks are measured
            // from them.
            stay.AdmissionDate = new DateTime(2024, 3, 1, 9, 0, 0);
            stay.DischargeDate = new DateTime(2024, 4, 1, 9, 0, 0);
            return stay;
        }

        /// <summary>
        /// The stay is set before the collection type. On a new record, choosing the type is what
        /// copies the stay's admission or discharge date into InformationDate, as the first test
        /// shows.
        /// </summary>
        static HUDObject NewRecord(IObjectSpace os, Stay stay, CollectionType type)
        {
            var hud = os.CreateObject<HUDObject>();
            hud.Stay = stay;
            hud.CollectionType = type;
            return hud;
        }

        /// <summary>The messages of the Save rules the record breaks ("" when it passes).</summary>
        static string Broken(IObjectSpace os, HUDObject hud)
        {
            // ValidateAll throws one ValidationException whose message holds every broken Save
            // rule together, so the tests look for each expected rule text inside it.
            try { Validator.RuleSet.ValidateAll(os, new[] { hud }, DefaultContexts.Save); return ""; }
            catch (ValidationException e) { return e.Message; }
        }

        // A new record takes its creator and the options' CoC code; picking a stay fills the answers
        // and their "…Type" companions from the stay's person, the client location from its stay type, the collection type its date; so filled it saves.
        [Fact]
        public void ANewRecordIsFilledFromItsStayAndPersonAndPassesTheSaveRules()
        {
            // The tests expect this log-on to act as the "Administrator" user, who is checked as
            // creator and updater.
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var code = os.CreateObject<HUDAssignedCoCCode>();
            ApplicationOptions.GetInstance<ProgramOptions>(os).DefaultHUDAssignedCoCCode = code;
            os.CommitChanges();
            var stay = NewStay(os);

            var hud = os.CreateObject<HUDObject>();
            Assert.Equal("Administrator", hud.CreatedBy.UserName);
            Assert.Same(code, hud.HUDAssignedCoCCode);
            hud.Stay = stay;
            Assert.Equal(("Ann", DataCollectionStatus.DataCollected, "Lee", DataCollectionStatus.DataCollected), (hud.FirstName, hud.FirstNameType, hud.LastName, hud.LastNameType));
            Assert.Equal((new DateTime(1990, 5, 1), DateOfBirthReportQuality.FullDOBReported), (hud.DateOfBirth, hud.DateOfBirthType));
            Assert.Equal(("12345", ZipCodeReportQuality.FullOrParitalZipCodeReported), (hud.ZipCodeOfLastPermanentAddress, hud.ZipCodeType));
            Assert.Equal((RaceCategory.White, DataCollectionStatus.DataCollected, GenderCategory.Female, DataCollectionStatus.DataCollected), (hud.Race, hud.RaceType, hud.Gender, hud.GenderType));
            Assert.Equal((EthnicityCategory.ClientRefused, DataCollectionStatus.ClientRefused), (hud.Ethnicity, hud.EthnicityType));
            // The stay's person has no SSN, so the SSN stays empty and its type becomes Missing,
            // not DataCollected.
            Assert.True(string.IsNullOrEmpty(hud.SSN));
            Assert.Equal(SSNReportQuality.Missing, hud.SSNType);
            // Each change of collection type fills the information date again: an entry takes the
            // admission date, an exit the discharge date.
            hud.CollectionType = CollectionType.ProjectEntry;
            Assert.Equal(stay.AdmissionDate, hud.InformationDate);
            hud.CollectionType = CollectionType.ProjectExit;
            Assert.Equal(stay.DischargeDate, hud.InformationDate);
            // The type goes back to entry before the save check, because an exit without a
            // Destination is refused (see the last test).
            hud.CollectionType = CollectionType.ProjectEntry;
            Assert.Equal(ClientLocation.EmergencyShelter, hud.ClientLocation);
            // Every record that passes in these tests has PregnancyStatus set.
            hud.PregnancyStatus = YesNo.No;
            Assert.Equal("", Broken(os, hud));
        }

        // Saving stamps the updater; one entry and one exit per stay, the exit not before the
        // entry, a follow-up not before the exit.
        [Fact]
        public void SavingRefusesASecondEntryAndRecordsOutOfDateOrder()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var stay = NewStay(os);
            var entry = NewRecord(os, stay, CollectionType.ProjectEntry);
            // The commit stamps the updater and the update date on the entry, whose information
            // date came from the stay's admission.
            os.CommitChanges();
            Assert.Equal("Administrator", entry.LastUpdatedBy.UserName);
            Assert.NotEqual(default(DateTime), entry.DateUpdated);

            NewRecord(os, stay, CollectionType.ProjectEntry);
            // A second entry on the same stay is refused at commit with a UserFriendlyException,
            // not through the Save rules.
            var twice = Assert.Throws<UserFriendlyException>(() => os.CommitChanges());
            Assert.Equal("A Stay already has an existing ProjectEntry", twice.Message);
            // Rollback throws away the refused duplicate entry, so it is not among the three
            // records counted at the end.
            os.Rollback();

            var exit = NewRecord(os, os.GetObject(stay), CollectionType.ProjectExit);
            // An exit dated 2024-02-29 09:00, one day before the 2024-03-01 09:00 entry, is
            // refused. The same instant as the entry is accepted, so an exit on the entry's date
            // is allowed.
            exit.InformationDate = stay.AdmissionDate.AddDays(-1);
            Assert.Equal("The project exit date must be after the project entry date", Assert.Throws<UserFriendlyException>(() => os.CommitChanges()).Message);
            exit.InformationDate = stay.AdmissionDate;
            os.CommitChanges();
            var followUp = NewRecord(os, stay, CollectionType.ProjectFollowUp);
            // A follow-up at 08:59, one minute before the exit, is refused. The check compares the
            // time of day, not only the date.
            followUp.InformationDate = exit.InformationDate.AddMinutes(-1);
            Assert.Equal("The project follow up date must be after the project exit date", Assert.Throws<UserFriendlyException>(() => os.CommitChanges()).Message);
            followUp.InformationDate = exit.InformationDate.AddDays(30);
            os.CommitChanges();
            // The stay's collection now holds the entry, the exit and the follow-up dated
            // 2024-03-31 09:00.
            Assert.Equal(3, stay.HUDObject.Count);
        }

        // Each "…Type" must say whether its answer is given: a claim without an answer and an
        // answer without its claim are both refused.
        [Fact]
        public void TypeCompanionsMustFitWhetherTheirAnswerIsGiven()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            // With no stay, nothing is copied from a person and no date comes from the collection
            // type, so the information date is set by hand.
            var hud = NewRecord(os, null, CollectionType.ProjectUpdate);
            hud.InformationDate = new DateTime(2024, 3, 1);
            hud.PregnancyStatus = YesNo.No;
            // This record passes, so every message that follows comes from the six changes made
            // just below.
            Assert.Equal("", Broken(os, hud));

            hud.FirstNameType = DataCollectionStatus.DataCollected;
            hud.SSN = "123-45-6789";
            hud.DateOfBirthType = DateOfBirthReportQuality.FullDOBReported;
            hud.Race = RaceCategory.Asian;
            // A refused gender with the type DataCollected counts as no gender chosen. Setting
            // GenderType to ClientRefused, as done later, matches it.
            hud.Gender = GenderCategory.ClientRefused;
            hud.GenderType = DataCollectionStatus.DataCollected;
            hud.ResidencePriorToProjectEntry = TypeOfResidence.FosterCareHomeOrFosterCareGroupHome;
            var broken = Broken(os, hud);
            Assert.Contains("First Name Type selection is invalid since a First Name is not entered", broken);
            Assert.Contains("SSN Type selection is invalid since a SSN is entered", broken);
            Assert.Contains("Date of Birth Type selection is invalid since a Date of Birth is not entered", broken);
            Assert.Contains("Race Type selection is invalid since a Race is chosen", broken);
            Assert.Contains("Gender Type selection is invalid since a Gender is not chosen", broken);
            Assert.Contains("Residence Prior To Project Entry Type selection is invalid since a Residence Prior To Project Entry is chosen", broken);
            // Last Name has neither an answer nor a type, and that pair is accepted.
            Assert.DoesNotContain("Last Name", broken);

            hud.FirstName = "Ann";
            hud.SSNType = SSNReportQuality.FullSSNReported;
            hud.DateOfBirth = new DateTime(1990, 5, 1);
            hud.RaceType = DataCollectionStatus.DataCollected;
            hud.GenderType = DataCollectionStatus.ClientRefused;
            hud.ResidencePriorToProjectEntryType = DataCollectionStatus.DataCollected;
            Assert.Equal("", Broken(os, hud));
        }

        // An amount needs its flag and a Yes one source; a Yes needs its follow-ups; an entry its
        // location and DV timing, an exit its destination, a veteran years of service.
        [Fact]
        public void AnswersThatNeedOthersAreRefusedUntilTheOthersAreGiven()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var hud = NewRecord(os, null, CollectionType.ProjectEntry);
            hud.InformationDate = new DateTime(2024, 3, 1);
            hud.PregnancyStatus = YesNo.No;
            hud.EIAmount = 100m;
            hud.FinancialResources = YesNoResponse.Yes;
            hud.PhysicalDisability = YesNoResponse.Yes;
            hud.ResidentialMoveInDateInPermanentHousing = YesNoResponse.Yes;
            hud.VeteranStatus = YesNoResponse.Yes;
            // 1899 is below the allowed range of 1900 to 2100. The separation year 1990 lies
            // inside it, so no message is raised for that year.
            hud.YearEnteredMilitaryService = 1899;
            hud.YearSeparatedFromMilitaryService = 1990;
            hud.DVVictim = YesNoResponse.Yes;
            var broken = Broken(os, hud);
            foreach (var message in new[] { "Client should be receiving this funding since the amount is greater than 0",
                "Financial Resources selection is Yes, at least one Resource (below) must be set to Yes to continue.",
                "PhysicalDisabilityRequired", "Currently Receiving Services for Physical Disability is required",
                "Residential Move-In Date is required", "Year entered military service must be between 1900 - 2100",
                "Client Location is required", "When Did DV Experience Occur is required" })
                Assert.Contains(message, broken);
            Assert.DoesNotContain("Year separated", broken);

            // Each assignment below answers one of the messages above, which brings the entry
            // record back to no broken rules.
            hud.ReceivingEI = enumYesNo.Yes;
            hud.LongContinuedPhysicalDisability = YesNoResponse.No;
            hud.PhysicalDisabilityDocumentedOnFile = YesNoResponse.Yes;
            hud.CurrentlyReceivingServicesForPhysicalDisability = YesNoResponse.No;
            hud.ResidentialMoveInDate = new DateTime(2024, 3, 2);
            hud.YearEnteredMilitaryService = 1985;
            hud.ClientLocation = ClientLocation.EmergencyShelter;
            hud.WhenDidDVExperienceOccur = TimeSinceDVExperience.MoreThanAYearAgo;
            Assert.Equal("", Broken(os, hud));

            // An exit does not need the client location that an entry requires, so Missing is
            // accepted. The text after the last " - " in the message is then the Destination rule.
            hud.CollectionType = CollectionType.ProjectExit;
            hud.ClientLocation = ClientLocation.Missing;
            Assert.Equal("Destination is required", Broken(os, hud).Split(new[] { " - " }, StringSplitOptions.None).Last().Trim());
            hud.Destination = Destination.RentalByClientNoOngoingHousingSubsidy;
            Assert.Equal("", Broken(os, hud));
        }

        // The monthly income is the sum of the amounts; in the detail view an answer that depends
        // on another stays disabled until that one is Yes (or No).
        [Fact]
        public void TheIncomeTotalSumsTheAmountsAndDependentAnswersWaitForTheirQuestion()
        {
            var app = new ProgramApplication().LogOnAs();
            // The main window is shown first, because the detail view is later shown from
            // app.MainWindow.
            app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var hud = os.CreateObject<HUDObject>();
            hud.EIAmount = 500m;
            hud.ChildSupportAmount = 200m;
            hud.OtherSourceAmount = 25.5m;
            // The total is 500 + 200 + 25.5 = 725.5.
            Assert.Equal(725.5m, hud.TotalMonthlyIncome);

            var view = app.CreateDetailView(os, hud);
            app.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(app.MainWindow, null));
            // The search goes through all nested WinForms controls, and Single requires exactly
            // one control with each name.
            Func<string, bool> enabled = name => ((Control)view.Control).Controls.Find(name, true).Single().Enabled;
            Assert.False(enabled("EIAmount"));
            Assert.False(enabled("ApproximateDateStarted"));
            Assert.False(enabled("ReceiveMEDICAIDInsurance"));
            // DueDate is enabled while PregnancyStatus is still unset.
            Assert.True(enabled("DueDate"));
            hud.FinancialResources = YesNoResponse.Yes;
            hud.EnteringFromStreetsESorSH = YesNoResponse.Yes;
            // Here a No answer enables the dependent Medicaid question.
            hud.CoveredByHealthInsurance = YesNoResponse.No;
            hud.PregnancyStatus = YesNo.No;
            Assert.True(enabled("EIAmount"));
            Assert.True(enabled("ApproximateDateStarted"));
            Assert.True(enabled("ReceiveMEDICAIDInsurance"));
            // Once PregnancyStatus is No, DueDate is disabled, while the question itself stays
            // editable.
            Assert.False(enabled("DueDate"));
            Assert.True(enabled("PregnancyStatus"));
        }
    }
}
