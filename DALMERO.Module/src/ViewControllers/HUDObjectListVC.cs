/*
 * Redirects how HUD records are created and opened from HUDObject list views. The New action is
 * cancelled and replaced by a modal popup that asks for a collection type and a date. Its accept
 * handler builds a HUDObject tied to the stay that owns the list and opens it in the detail view
 * for that type. Opening an existing row arms a one-shot DetailViewCreating handler that swaps in
 * the same type-specific view. Both paths rely on HUDParameters.GetViewModel and on the list being
 * nested in a Stay detail view.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DALMERO.Module.Models.HUDObjects;
using DevExpress.ExpressApp.Model;
using DALMERO.Module.Models.Stays;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.ViewControllers {
    public class HUDObjectListVC : ViewController<ListView> {
        private System.ComponentModel.IContainer components;

        public HUDObjectListVC() {
            InitializeComponent();
            // The controller activates only on list views whose objects are HUDObject.
            this.TargetObjectType = typeof(HUDObject);
        }
        protected override void OnActivated() {
            base.OnActivated();
            Frame.GetController<NewObjectViewController>().NewObjectAction.Executing += new CancelEventHandler(NewObjectAction_Executing);
            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem += new EventHandler<CustomProcessListViewSelectedItemEventArgs>(HUDObjectListVC_CustomProcessSelectedItem);
        }
        void HUDObjectListVC_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e) {
            // Subscribed on each row open and removed by the handler itself, so only the next
            // detail view the application creates is redirected.
            Application.DetailViewCreating += new EventHandler<DevExpress.ExpressApp.DetailViewCreatingEventArgs>(Application_DetailViewCreating);
        }

        void Application_DetailViewCreating(object sender, DevExpress.ExpressApp.DetailViewCreatingEventArgs e) {
            XafApplication app = sender as XafApplication;
            // Unsubscribing first keeps the handler one-shot even if the code below throws.
            app.DetailViewCreating -= new EventHandler<DevExpress.ExpressApp.DetailViewCreatingEventArgs>(Application_DetailViewCreating);
            if (e.Obj is HUDObject) {
                HUDObject obj = e.Obj as HUDObject;
                if(obj != null) {
                    IObjectSpace os = this.ObjectSpace.CreateNestedObjectSpace();
                    // The object is reread in a nested space of the list's space. CollectionType
                    // must be set, because .Value throws on an empty nullable.
                    obj = os.GetObject<HUDObject>(obj);
                    e.ViewID = HUDParameters.GetViewModel(Application, obj.CollectionType.Value).Id;
                }
            }
        }

        void NewObjectAction_Executing(object sender, CancelEventArgs e) {
            // The default new-object path is always cancelled, so HUD records are created only
            // through the popup.
            e.Cancel = true;
            // The list must sit inside a Stay detail view, because dc_Accepting later reads that
            // Stay from the same owner.
            if (!(this.ObjectSpace.Owner is DetailView && ((this.ObjectSpace.Owner as DetailView).CurrentObject is Stay))) {
                throw new UserFriendlyException("HUD information must be entered from a stay. Please open a stay and create the HUD object from there.");
            }
            IObjectSpace os = Application.CreateObjectSpace();
            HUDParameters paramObject = os.CreateObject<HUDParameters>();
            ShowViewParameters parms = new ShowViewParameters(this.View);
            parms.TargetWindow = DevExpress.ExpressApp.TargetWindow.NewModalWindow;
            parms.NewWindowTarget = DevExpress.ExpressApp.NewWindowTarget.Separate;
            parms.Context = TemplateContext.PopupWindow;

            DialogController dc = new DialogController();
            parms.Controllers.Add(dc);
            dc.Accepting += new EventHandler<DevExpress.ExpressApp.SystemModule.DialogControllerAcceptingEventArgs>(dc_Accepting);

            parms.CreatedView = Application.CreateDetailView(os, paramObject);
            Application.ShowViewStrategy.ShowView(parms, new DevExpress.ExpressApp.ShowViewSource(Frame, null));
        }

        void dc_Accepting(object sender, DevExpress.ExpressApp.SystemModule.DialogControllerAcceptingEventArgs e) {
            HUDParameters paramObject = e.AcceptActionArgs.CurrentObject as HUDParameters;
            IObjectSpace os = this.ObjectSpace.CreateNestedObjectSpace();
            HUDObject data = os.CreateObject<HUDObject>();
            // The record is made in a nested space of the list's space, so it and the linked Stay
            // are committed back through the stay's own view.
            data.Stay = os.GetObject<Stay>((this.ObjectSpace.Owner as DetailView).CurrentObject as Stay);
            if (data.Stay == null) {
                throw new InvalidOperationException("Stay could not be found.");
            }
            data.CollectionType = new Nullable<CollectionType>(paramObject.CollectionType);
            data.InformationDate = paramObject.EffectiveDate;

            // Setting CreatedView shows the new record, in the view model for its collection type,
            // once the dialog is accepted.
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, HUDParameters.GetViewModel(Application, paramObject.CollectionType), true, data); 
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            // Fresh delegates still remove the handlers because delegates match on target and
            // method.
            Frame.GetController<NewObjectViewController>().NewObjectAction.Executing -= new CancelEventHandler(NewObjectAction_Executing);
            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem -= new EventHandler<CustomProcessListViewSelectedItemEventArgs>(HUDObjectListVC_CustomProcessSelectedItem);
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
