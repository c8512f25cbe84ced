/*
 * Turns the current Call of a detail view into a Client and links that client back to the call.
 * The action appears only for calls whose Client is null. On execute it counts clients with the
 * same first and last name in a separate object space. If any match, a popup list lets the user
 * pick one, or cancel to make a new one; with no match a new client is made at once.
 * ShowClientView opens the chosen or new client in a modal dialog that saves on accept, and that
 * dialog's Accepting handler assigns the saved client to the call in this view's object space.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors;
using DALMERO.Module.Models.Calls;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.Win.ViewControllers
{
    public class ConvertCallToClientVC : ViewController
    {
        /// <summary>
        /// Set by the action handler and read later by ShowClientView and the dialog handlers, so
        /// those depend on an execute having stored the call first.
        /// </summary>
        Call call;
        private System.ComponentModel.IContainer components;
        private SimpleAction actionConvertCallToClient;

        public ConvertCallToClientVC()
        {
            InitializeComponent();
            TargetObjectType = typeof(DALMERO.Module.Models.Calls.Call);
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();


        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void actionConvertCallToClient_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            call = View.CurrentObject as Call;
            if (call != null)
            {

                IObjectSpace clientOS = this.Application.CreateObjectSpace();
                // A GroupOperator made this way is an And group, so a client matches only when
                // both names are equal.
                GroupOperator op = new GroupOperator();
                op.Operands.Add(new BinaryOperator("FirstName", call.FirstName));
                op.Operands.Add(new BinaryOperator("LastName", call.LastName));
                // A fresh object space keeps the lookup, and any client edits, apart from the
                // call's unsaved changes.
                CollectionSource collection = new CollectionSource(clientOS, typeof(Client));
                collection.Criteria.Add("GroupOp", op);
                if (collection.GetCount() > 0)
                {
                    // The list view is built over the filtered collection, so it shows only the
                    // clients whose names match.
                    ListView lv = Application.CreateListView(Application.FindLookupListViewId(typeof(Client)), collection, true);
                    DialogController dc = new DialogController();
                    dc.Accepting += clientListDc_Accepting;
                    dc.Cancelling += clientListDc_Cancelling;
                    dc.AcceptAction.Caption = "Use this existing client";
                    dc.CancelAction.Caption = "Create a new client";

                    ShowViewParameters svp = new ShowViewParameters(lv);
                    svp.Context = TemplateContext.PopupWindow;
                    svp.Controllers.Add(dc);
                    Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, actionConvertCallToClient));
                }
                else
                {
                    ShowClientView(null);
                }
            }
        }

        /// <summary>
        /// Cancelling the pick dialog still goes on to create a new client, as the cancel caption
        /// tells the user.
        /// </summary>
        private void clientListDc_Cancelling(object sender, EventArgs e) {
            ShowClientView(null);
        }

        private void clientListDc_Accepting(object sender, DialogControllerAcceptingEventArgs e) {
            // Only the first selected client is used, and accepting with nothing selected falls
            // back to a new client.
            if (((sender as DialogController).Window.View as ListView).SelectedObjects.Count > 0)
            {
                ShowClientView((((sender as DialogController).Window.View as ListView).SelectedObjects[0]) as Client);
            }
            else {
                ShowClientView(null);
            }
        }

        /// <summary>
        /// Committing the dialog's object space first saves the client, so GetObject can then load
        /// it into this view's object space, where the call's Client reference has to live; the
        /// cast means the client is stored through its GenericPerson type.
        /// </summary>
        private void dc_Accepting(object sender, DialogControllerAcceptingEventArgs e) {
            (sender as DialogController).Window.View.ObjectSpace.CommitChanges();
            (View.CurrentObject as Call).Client = (GenericPerson)View.ObjectSpace.GetObject(((sender as DialogController).Window.View.CurrentObject as Client));
        }

        private void ShowClientView(Client c) {
            // Each client dialog gets its own object space, and a client picked from the list
            // still belongs to clientOS, so the GetObject call below brings it into this one.
            IObjectSpace os = this.Application.CreateObjectSpace();
            if (c == null)
            {
                 // A new client copies the call's name, birth date and lookup values. Each
                 // referenced object is fetched into the new object space with GetObject, because
                 // objects from the call's space cannot be referenced from another space.
                 c = os.CreateObject<Client>();
                 c.FirstName = call.FirstName;
                 c.LastName = call.LastName;
                 c.DateOfBirth = call.DateOfBirth;
                 c.Gender = os.GetObject<Gender>(call.Gender);
                 c.MaritalStatus = os.GetObject<MaritalStatus>(call.MaritalStatus);
                 c.Race = os.GetObject<Race>(call.Race);
                 c.EthnicOrigin = os.GetObject<EthnicOrigin>(call.EthnicOrigin);
                 c.PrimaryLanguage = os.GetObject<Language>(call.Language);
                 // Phone numbers and address are copied member by member through Clone rather than
                 // shared with the call.
                 Clone(call.PhoneNumbers, c.PhoneNumbers, os);
                 Clone(call.Address, c.Address, os);
            }
            DetailView dv = this.Application.CreateDetailView(os, os.GetObject<Client>(c));
            DialogController dc = new DialogController();
            dc.Accepting += dc_Accepting;
            dc.SaveOnAccept = true;
            ShowViewParameters svp = new ShowViewParameters();
            svp.Controllers.Add(dc);
            svp.CreatedView = dv;
            // The client opens in its own modal window, so the user finishes with it before
            // returning to the call.
            svp.TargetWindow = TargetWindow.NewModalWindow;
            svp.NewWindowTarget = NewWindowTarget.Separate;
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, null));
        }

        private void Clone(object source, object target, IObjectSpace space)
        {
            // Copying returns silently when either side is null, or when the source is not of the
            // target's type or one derived from it.
            if (source == null || target == null || !target.GetType().IsAssignableFrom(source.GetType()))
            {
                return;
            }
             // Every writable public property of the source is copied, and each value is passed
             // through space.GetObject before it is set on the target.
             foreach (PropertyInfo pi in source.GetType().GetProperties())
             {
                 if (pi.CanWrite)
                 {
                     ReflectionHelper.SetMemberValue(target, pi.Name, space.GetObject(ReflectionHelper.GetMemberValue(source, pi.Name)));

                 }
             }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The TargetObjectsCriteria of Client is null hides the action once the call has a client,
        /// and the confirmation message asks before anything is made.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionConvertCallToClient = new SimpleAction(this.components);
            this.actionConvertCallToClient.Caption = "Convert Call To Client";
            this.actionConvertCallToClient.ConfirmationMessage = "Are you sure you want to create a new client?";
            this.actionConvertCallToClient.Id = "actionConvertCallToClient";
            this.actionConvertCallToClient.ImageName = "Women";
            this.actionConvertCallToClient.TargetObjectsCriteria = "Client is null";
            this.actionConvertCallToClient.ToolTip = null;
            this.actionConvertCallToClient.Execute += new SimpleActionExecuteEventHandler(this.actionConvertCallToClient_Execute);
            this.Actions.Add(this.actionConvertCallToClient);
        }
    }
}
