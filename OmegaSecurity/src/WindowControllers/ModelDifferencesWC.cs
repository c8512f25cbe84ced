/*
 * Lets an administrator in the main window copy one user's saved model differences to other users,
 * or roll back the running application's model. The distribute action opens a popup on a new
 * AppliedModelDiffs object. On accept, the source user's XmlUser is found, then that user's
 * XmlStore for the current model aspect, and UserStore.ApplyModelDifferences writes its XML into
 * the XmlUser of every user marked Distribute. The clear action calls Undo on the application
 * model's root node.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Data.Filtering;
using OmegaSecurity.Models;
using OmegaSecurity.Components;

#endregion

namespace OmegaSecurity.WindowControllers
{
    public class ModelDifferencesWC : WindowController
    {
        private const string APPLY = "APPLY";
        private const string CLEAR = "CLEAR";
        private const string BASEFILE = "<?xml version=\"1.0\" encoding=\"utf-8\"?>  <Application />";
        private IContainer components;
        private SimpleAction actionDistributeModel;
        private SimpleAction actionClearModel;

        public ModelDifferencesWC()
        {
            // InitializeComponent must run first because it creates the container and the two
            // actions that RegisterActions then registers.
            InitializeComponent();

            // Register Your Actions
            RegisterActions(components);
        }

        public SimpleAction DistributeModelAction { get { return actionDistributeModel; } }
        public SimpleAction ClearModelAction { get { return actionClearModel; } }

        private void actionDistributeModel_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The popup's detail view edits an AppliedModelDiffs created in this new object space.
            // SaveOnAccept on the dialog controller commits that space when the popup is accepted,
            // and with it the XmlUser records saved in the Accepting handler.
            IObjectSpace os = Application.CreateObjectSpace();
            var model = os.CreateObject<AppliedModelDiffs>();
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, model);
            e.ShowViewParameters.Context = TemplateContext.PopupWindow;
            e.ShowViewParameters.TargetWindow = TargetWindow.Current;

            // Set the distribute controller to save on accept
            var dc = new DialogController { SaveOnAccept = true };
            e.ShowViewParameters.Controllers.Add(dc);

            // All copying happens in the Accepting handler, so cancelling the popup changes
            // nothing.
            dc.Accepting += distributeModelFile_Accepting;
        }

        private void distributeModelFile_Accepting(Object sender, DialogControllerAcceptingEventArgs e)
        {
            // Pending view changes are written to the model and the application's model changes
            // are saved before any XmlStore is read.
            if (((sender as DialogController).Window as Frame).View != null)
            {
                ((sender as DialogController).Window as Frame).View.SaveModel();
            }
            Application.SaveModelChanges();
            var source = ((sender as DialogController).Window as Frame).View.CurrentObject as AppliedModelDiffs;
            var os = ((sender as DialogController).Window as Frame).View.ObjectSpace;
            // XmlUser rows point to a security user by storing its Oid in UserId, so no matching
            // row means the source user has no stored model to copy.
            var destXmlUser = os.FindObject<XmlUser>(new BinaryOperator("UserId", source.UseModelFrom.Oid));
            if (destXmlUser == null)
            {
                throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions", "NoModelFileFound"));
            }
            // Only the store whose Aspect equals the running model's CurrentAspect is used, so
            // differences stored under other aspects are not copied.
            var xmlStore = os.FindObject<XmlStore>(new GroupOperator(new BinaryOperator("User", destXmlUser.Oid),
                                                              new BinaryOperator("Aspect", (Application.Model as ModelApplicationBase).CurrentAspect)));
            if (xmlStore == null)
            {
                throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions", "NoModelFileFound"));
            }
            // Entries with Distribute unset are skipped, even though their XmlUser is still looked
            // up.
            foreach (var user in source.Users)
            {
                var destUser = os.FindObject<XmlUser>(new BinaryOperator("UserId", user.User.Oid));
                if (user.Distribute)
                {
                    // The flag is set only for OmegaUser instances; other user types get the
                    // copied differences without it.
                    if (user.User is OmegaUser)
                    {
                        (user.User as OmegaUser).DontSaveModelOnExit = true;
                    }
                    // If the xmlUserTo does not exist, create it
                    if (destUser == null)
                    {
                        // A target user without an XmlUser gets one created in the same object
                        // space, so it is committed together with the applied differences.
                        destUser = UserStore.CreateXMLUser(user.User, os);
                    }
                    // Every selected user receives the same XmlData and Aspect from the source
                    // store.
                    UserStore.ApplyModelDifferences(xmlStore.XmlData, xmlStore.Aspect, destUser);
                    destUser.Save();
                }
            }
        }

        /// <summary>
        /// Undo works on the in-memory model of the running application; the action's confirmation
        /// message is shown before this runs.
        /// </summary>
        private void actionClearModel_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            ((Application.Model.Root as ModelNode)).Undo();
        }

        private void dc_Accepting(Object sender, DialogControllerAcceptingEventArgs e)
        {
            var dc = sender as DialogController;
            if (dc.Window != null &&
                (dc.Window as Frame).View != null &&
                (dc.Window as Frame).View.CurrentObject != null)
            {
                using (var os = Application.CreateObjectSpace())
                {
                    var actor = os.GetObject(Application.Security.User) as OmegaUser;
                    var actorXmlUser = os.FindObject<XmlUser>(new BinaryOperator("UserId", actor.Oid));

                    if (actorXmlUser == null)
                    {
                        actorXmlUser = UserStore.CreateXMLUser(actor, os);
                    }
                    var source = (dc.Window as Frame).View.CurrentObject as OmegaUser;
                    var sourceXmlUser = os.FindObject<XmlUser>(new BinaryOperator("UserId", source.Oid));

                    if (sourceXmlUser == null)
                    {
                        sourceXmlUser = UserStore.CreateXMLUser(source, os);
                    }
                    var store = os.FindObject<XmlStore>(new GroupOperator(new BinaryOperator("User", sourceXmlUser.Oid),
                                                              new BinaryOperator("Aspect", (Application.Model as ModelApplicationBase).CurrentAspect)));
                    if (store != null)
                    {
                        actor.DontSaveModelOnExit = true;
                        UserStore.ApplyModelDifferences(store.XmlData, store.Aspect, actorXmlUser);
                        actorXmlUser.Save();
                        actor.Save();
                        os.CommitChanges();
                    }
                }

            }
        }

        /// <summary>
        /// The actions were created with components as their container, so disposing it also
        /// disposes both actions.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// With TargetWindowType set to Main, both actions are offered only in the application's
        /// main window.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            actionDistributeModel = new SimpleAction(components);
            actionClearModel = new SimpleAction(components);
            // 
            // actionDistributeModel
            // 
            actionDistributeModel.Caption = "Distribute Model File";
            actionDistributeModel.Category = "Model";
            actionDistributeModel.ConfirmationMessage = null;
            actionDistributeModel.Id = "actionDistributeModel";
            actionDistributeModel.ImageName = "ModifyModel";
            actionDistributeModel.Shortcut = null;
            actionDistributeModel.Tag = null;
            actionDistributeModel.TargetObjectsCriteria = null;
            actionDistributeModel.TargetViewId = null;
            actionDistributeModel.ToolTip = null;
            actionDistributeModel.TypeOfView = null;
            actionDistributeModel.Execute += actionDistributeModel_Execute;
            // 
            // actionClearModel
            // 
            actionClearModel.Caption = "Clear Model File Changes";
            actionClearModel.Category = "Model";
            actionClearModel.ConfirmationMessage = "This will revert all model changes back to factory defaults. Do you want to continue?";
            actionClearModel.Id = "actionClearModel";
            actionClearModel.ImageName = "Action_Delete";
            actionClearModel.Shortcut = null;
            actionClearModel.Tag = null;
            actionClearModel.TargetObjectsCriteria = null;
            actionClearModel.TargetViewId = null;
            actionClearModel.ToolTip = null;
            actionClearModel.TypeOfView = null;
            actionClearModel.Execute += actionClearModel_Execute;
            // 
            // ModelDifferencesWC
            // 
            TargetWindowType = WindowType.Main;
        }
    }
}
