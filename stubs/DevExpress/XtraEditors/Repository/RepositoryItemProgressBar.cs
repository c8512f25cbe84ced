// Stand-in for the framework: the editor settings a bar edit item is shown with; only what the program uses.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem { }

    /// <summary>The item shows its value (0 to 100) as a progress bar.</summary>
    public class RepositoryItemProgressBar : RepositoryItem { }
}
