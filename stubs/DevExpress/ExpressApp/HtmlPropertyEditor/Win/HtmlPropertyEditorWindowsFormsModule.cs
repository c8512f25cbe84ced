// Stand-in for the framework: its HTML editor module for Windows, which brings nothing the program calls.
namespace DevExpress.ExpressApp.HtmlPropertyEditor.Win
{
    public sealed class HtmlPropertyEditorWindowsFormsModule : ModuleBase { }
}
