// Stand-in for the framework: its file attachments module for Windows, which brings nothing the program calls.
namespace DevExpress.ExpressApp.FileAttachments.Win
{
    public sealed class FileAttachmentsWindowsFormsModule : ModuleBase { }
}
