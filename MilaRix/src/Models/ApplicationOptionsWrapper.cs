/*
 * Non-persistent holder that exposes every stored ApplicationOptions record in its session as one
 * collection, shown through the editor named in the model defaults and without a caption.
 */
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;


namespace MilaRix.Models
{
    [NonPersistent]
    public class ApplicationOptionsWrapper : BaseObject
    {
        public ApplicationOptionsWrapper(Session session) : base(session) { }

        [NonPersistent]
        [ModelDefault("PropertyEditorType", "OmegaFramework.Module.Win.PropertyEditors.TabbedDetailListEditor")]
        [ModelDefault("ShowCaption", "False")]
        public XPCollection<ApplicationOptions> Options
        {
            // A new collection is built on each read, so it reflects the session's current records
            // instead of a cached list.
            get { return new XPCollection<ApplicationOptions>(base.Session); }
        }

    }
}
