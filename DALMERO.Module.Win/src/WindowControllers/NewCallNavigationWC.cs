/*
 * Opens a new call's detail view right after the user goes to the call list in the main window.
 * Activation reads the program options once and, unless automatic new calls are turned off, hooks
 * the navigation action's ExecuteCompleted event. The handler then checks which view the
 * navigation created.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using MilaRix.Models;
using System;
using System.ComponentModel;
using DALMERO.Module.Models.Calls;
using DALMERO.Module.Models.Options;

namespace DALMERO.Module.Win.WindowControllers
{
    public class NewCallNavigationWC : WindowController
    {
        private System.ComponentModel.IContainer components;

        public NewCallNavigationWC()
        {
            InitializeComponent();
            TargetWindowType = WindowType.Main;
            // Target required Windows (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }
        #region Methods

        protected override void OnActivated()
        {
            base.OnActivated();
            // The option is read only here, so a change to it takes effect the next time the
            // controller is activated.
            if (!ApplicationOptions.GetInstance<ProgramOptions>(Application.CreateObjectSpace()).DisableAutomaticNewCall)
            {
                Frame.GetController<ShowNavigationItemController>().ShowNavigationItemAction.ExecuteCompleted += new EventHandler<ActionBaseEventArgs>(ShowNavigationItemAction_ExecuteCompleted);
            }
        }



        protected override void OnDeactivated()
        {
            Frame.GetController<ShowNavigationItemController>().ShowNavigationItemAction.ExecuteCompleted -= new EventHandler<ActionBaseEventArgs>(ShowNavigationItemAction_ExecuteCompleted);
            base.OnDeactivated();
        }



        private void ShowNavigationItemAction_ExecuteCompleted(object sender, ActionBaseEventArgs e)
        {
            // Only the view with Id Call_ListView triggers this; going to any other item, or a
            // navigation that created no view, does nothing.
            if (e.ShowViewParameters.CreatedView != null && e.ShowViewParameters.CreatedView.Id == "Call_ListView")
            {
                // The call gets its own new object space, separate from the list's, so it is saved
                // or discarded on its own.
                IObjectSpace objectSpace = Application.CreateObjectSpace();
                Call call = objectSpace.CreateObject<Call>();
                ShowViewParameters showViewParameters = new ShowViewParameters(Application.CreateDetailView(objectSpace, call));
                Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(Frame, null));
            }
        }

        #endregion

        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent builds no container here, so components stays null and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            
        }

        #endregion

        
    }
}
