using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraTab;

namespace OmegaFramework.Module.Win.PropertyEditors
{
    /// <summary>
    /// Shows a collection member as tabs: one tab per object, each holding that object's detail view
    /// in the edited object's space.
    /// </summary>
    public class TabbedDetailListEditor : WinPropertyEditor, IComplexViewItem
    {
        private IObjectSpace objectSpace;
        private XafApplication application;

        public TabbedDetailListEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this.objectSpace = objectSpace;
            this.application = application;
        }

        protected override object CreateControlCore()
        {
            return new XtraTabControl();
        }

        protected override void ReadValueCore()
        {
            var tabs = (XtraTabControl)Control;
            tabs.TabPages.Clear();
            if (!(PropertyValue is IEnumerable objects)) return;
            foreach (object obj in objects)
            {
                DetailView view = application.CreateDetailView(objectSpace, obj, false);
                view.CreateControls();
                var control = (Control)view.Control;
                control.Dock = DockStyle.Fill;
                var page = new TabPage(view.Caption);
                page.Controls.Add(control);
                tabs.TabPages.Add(page);
            }
        }

        protected override object GetControlValueCore()
        {
            return PropertyValue;
        }
    }
}
