// Stand-in for the framework: a detail view item that hosts a given control; only what the program calls.
namespace DevExpress.ExpressApp.Layout
{
    using DevExpress.ExpressApp.Editors;

    public class ControlDetailItem : ViewItem
    {
        readonly object control;

        public ControlDetailItem(string id, object control) : base(null, id) { this.control = control; }

        protected override object CreateControlCore() => control;
    }
}
