// Stand-in for the framework: its validation module for Windows; rules are checked by the stand-in's validator in any case.
namespace DevExpress.ExpressApp.Validation.Win
{
    public sealed class ValidationWindowsFormsModule : ModuleBase { }
}
