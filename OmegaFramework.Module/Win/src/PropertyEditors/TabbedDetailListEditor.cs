/*
 * Shows each object of a collection member in its own tab, holding a detail view of that object.
 * The views are built with the object space and application passed to Setup, so Setup must run
 * before the first read. ReadValueCore rebuilds the tabs only when the list changes, and the
 * editor never writes a value of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
        private List<object> shown = new List<object>();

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

        /// <summary>
        /// The tabs are made again only when the collection holds other objects than those shown.
        /// </summary>
        protected override void ReadValueCore()
        {
            var tabs = (XtraTabControl)Control;
            var objects = PropertyValue is IEnumerable list ? list.Cast<object>().ToList() : new List<object>();
            // The lists are compared item by item in order, so a reorder also rebuilds the tabs. A
            // null or non-enumerable value counts as an empty list, so an empty first read builds
            // nothing.
            if (objects.SequenceEqual(shown)) return;
            shown = objects;
            // The selection is cleared before the pages go and set to the first tab after
            // rebuilding, so an empty list leaves no tab selected.
            tabs.SelectedIndex = -1;
            tabs.TabPages.Clear();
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
            if (tabs.TabPages.Count > 0) tabs.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns the value that was read, so writing back through this editor leaves the member
        /// unchanged.
        /// </summary>
        protected override object GetControlValueCore()
        {
            return PropertyValue;
        }
    }
}
