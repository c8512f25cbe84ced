using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using MilaRix.Models;
using System;
using System.Linq;
using System.Collections.Generic;
using DALMERO.Module.Models.Options;


namespace DALMERO.Module.Win.ViewControllers
{
    public class HideAddRemoveButtonsVC : ViewController
    {
            /// <summary>
            /// Shared by every instance and read without a null check, so it must be filled before
            /// any view activates this controller.
            /// </summary>
            public static List<string> ViewIds = new List<string>();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Initializes a new instance of this controller
        /// </summary>
        public HideAddRemoveButtonsVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }
        #region Methods

        /// <summary>
        /// Actions to perform when this controller is activated
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // Only views whose id is in the list lose their Link and Unlink actions; every other
            // view keeps them.
            if (ViewIds.Contains(View.Id))
            {
                // The Active key is the view id, so re-enabling needs the same key.
                Frame.GetController<LinkUnlinkController>().LinkAction.Active[View.Id] = false;
                
                Frame.GetController<LinkUnlinkController>().UnlinkAction.Active[View.Id] = false;
              
            }
        }
        #endregion
        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
