// Stand-in for the framework: the lookup and grid editor types the program names; only what the program calls.
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Win.Editors
{
    public interface ILookupListEditor
    {
        bool ProcessSelectedItemBySingleClick { get; set; }
    }

    public class GridListEditor : ListEditor, ILookupListEditor
    {
        public GridListEditor(IModelListView model) : base(model) { }
        public bool ProcessSelectedItemBySingleClick { get; set; }
        protected virtual object CreateControlsCore() => null;
    }

    /// <summary>The drop-down of a lookup: a list view to pick from.</summary>
    public class PopupForm : Form
    {
        public ListView ListView { get; set; }
    }

    public class LookupEdit : ComboBox
    {
        public PopupForm PopupForm { get; } = new PopupForm();
    }

}
