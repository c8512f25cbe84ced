/*
 * Keeps the audit trail service watching the current object of each detail view. Activation hooks
 * the object space's Committed and Reloaded events and the view's CurrentObjectChanged. Each of
 * these, and activation itself, restarts auditing of the current object in the XPO session.
 * Deactivation removes the handlers again.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.AuditTrail;
using System.Reflection;


namespace LandaTec.Module.Win.ViewControllers
    {
    public class AuditFieldSetsVC : ViewController
        {
        private IContainer components;

        public AuditFieldSetsVC()
            {
            InitializeComponent();
            RegisterActions(components);

            // Only detail views activate this controller.
            TargetViewType = ViewType.DetailView;
            }

        private void SubscribeToEvents()
            {
            View.ObjectSpace.Committed += new EventHandler(ObjectSpace_Committed);
            View.ObjectSpace.Reloaded += new EventHandler(ObjectSpace_Reloaded);
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
            }

        private void UnsubscribeEvents()
            {
            // On deactivation View may already be null. Removing fresh delegates works because
            // delegates with the same target and method compare equal.
            if (View != null)
                {
                View.ObjectSpace.Committed -= new EventHandler(ObjectSpace_Committed);
                View.ObjectSpace.Reloaded -= new EventHandler(ObjectSpace_Reloaded);
                View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
                }
            }

        void View_CurrentObjectChanged(object sender, EventArgs e)
            {
            BeginAudit(View);
            }

        void ObjectSpace_Committed(object sender, EventArgs e)
            {
            BeginAudit(View);
            }

        void ObjectSpace_Reloaded(object sender, EventArgs e)
            {
            BeginAudit(View);
            }

        /// <summary>
        /// A view with no current object, or not in an XPO object space (e.g. a popup's parameters),
        /// has nothing to audit.
        /// </summary>
        private void BeginAudit(View view)
            {
            if (view.CurrentObject != null && view.ObjectSpace is XPObjectSpace)
                {
                //Start auditing the currently selected object.
                AuditTrailService.Instance.BeginObjectsAudit(((XPObjectSpace)view.ObjectSpace).Session, view.CurrentObject);
                }
            }

        protected override void OnActivated()
            {
            base.OnActivated();
            SubscribeToEvents();
            // The object shown at activation raises none of the hooked events, so auditing is
            // started here directly.
            BeginAudit(View);
            }


        protected override void OnDeactivated()
            {
            // Handlers are removed before base deactivation, while View is still set.
            UnsubscribeEvents();
            base.OnDeactivated();
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            components = new Container();
            }
        }
    }
