/*
 * Enumerations for name display order, a pregnancy answer whose zero value is Missing, and person
 * roles.
 */
namespace DALMERO.Module.Models.Enumerations {
    public enum NameFormat {
        LastNameThenFirstName,
        FirstNameThenLastName,
    }

    public enum PregnantEnum {
        Missing = 0,
        Yes = 1,
        No = 2
    }

    public enum PersonType {
        Client = 1,
        Child = 2,
        AllegedAbuser = 3
    }
}
