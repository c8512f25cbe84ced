/*
 * Adds a context menu entry to the resource checked list beside the scheduler. On click, every
 * resource is unchecked, then each resource with at least one object in the view's collection
 * under its current criteria is shown. The list control is found through
 * ResourceSchedulerHelper.GetResourceListControl. The entry is added only when that control and
 * its context menu already exist as this controller's view controls are created. OnDeactivated
 * detaches the click handler and clears the stored references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using OmegaScheduler.Win.Helpers;
using ListView = DevExpress.ExpressApp.ListView;

namespace OmegaScheduler.Win.ViewControllers {
    public class SelectResourcesWhoHaveEventVC : ViewController {
        private MenuItem selectResourcesWhoHaveEvent;
        private ResourcesCheckedListBoxControl resourceControl;
        private SchedulerControl schedulerControl;
        private SchedulerListEditor editor;
        private IContainer components;

        public SelectResourcesWhoHaveEventVC() {
            InitializeComponent();
            RegisterActions(components);
            // Restricts the controller to list views, so the cast of View to ListView below holds.
            TargetViewType = ViewType.ListView;
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();

            ListView lv = this.View as ListView;
            if (lv.Editor is SchedulerListEditor) {
                selectResourcesWhoHaveEvent = new MenuItem("Resources that have an appointment in visible date range");
                editor = lv.Editor as SchedulerListEditor;
                schedulerControl = editor.SchedulerControl;
                resourceControl = ResourceSchedulerHelper.GetResourceListControl(editor);

                // Without an existing list and context menu, the entry is never added and the
                // click handler is never attached.
                if (resourceControl != null && resourceControl.ContextMenu != null && !resourceControl.ContextMenu.MenuItems.Contains(selectResourcesWhoHaveEvent)) {
                    resourceControl.ContextMenu.MenuItems.Add(selectResourcesWhoHaveEvent);
                    selectResourcesWhoHaveEvent.Click += selectResourcesWhoHaveEvent_Click;
                }
            }
        }

        private void selectResourcesWhoHaveEvent_Click(object sender, EventArgs e) {
            if (schedulerControl != null && resourceControl != null) {
                // Everything is unchecked first, so in the end only resources found to have
                // matching objects are visible.
                this.resourceControl.UnCheckAll();
                if (this.View.Model is IModelListViewScheduler) {
                    
                    IModelClass resourceClass = (this.View.Model as IModelListViewScheduler).ResourceClass;
                    // Loads every object of the model's resource class through the view's
                    // XPObjectSpace session; the collection is disposed when the loop ends.
                    using (var xpc = new XPCollection((this.View.ObjectSpace as XPObjectSpace).Session, resourceClass.TypeInfo.Type)) {
                        try {
                            // BeginUpdate batches the visibility changes, and EndUpdate in the
                            // finally block runs even if the loop throws.
                            schedulerControl.BeginUpdate();

                            foreach (IResource r in xpc) {
                                CollectionSourceBase collection = (this.View as ListView).CollectionSource;
                                // A temporary criterion keeps only objects whose Resources
                                // collection contains this resource's Oid. A count above zero
                                // marks the resource as visible.
                                collection.Criteria["ResourceSelection"] = new ContainsOperator("Resources", new BinaryOperator("Oid", r.Id));
                                if (collection.GetCount() > 0) {
                                    schedulerControl.Storage.Resources.GetResourceById(r.Id).Visible = true;
                                }
                                // The temporary criterion is removed again, so the collection is
                                // back to its own criteria for the next resource and after the
                                // loop.
                                collection.Criteria.Remove("ResourceSelection");
                            }
                        }
                        finally {
                            schedulerControl.EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the click handler and clears all references taken in OnViewControlsCreated.
        /// </summary>
        protected override void OnDeactivated() {
            if (this.selectResourcesWhoHaveEvent != null) {
                
                this.selectResourcesWhoHaveEvent.Click -= selectResourcesWhoHaveEvent_Click;                
            }
            this.selectResourcesWhoHaveEvent = null;
            this.resourceControl = null;
            this.schedulerControl = null;
            this.editor = null;
            base.OnDeactivated();
        }

        #region Component Designer generated code
        protected override void Dispose (bool disposing)
		{ if (disposing && components != null) { components.Dispose(); } base.Dispose(disposing); }
		private void InitializeComponent() {
		    components = new System.ComponentModel.Container();
		}
		#endregion
    }
}
