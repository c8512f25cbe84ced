/*
 * Before an activity session or a person-activity link is saved, asks whether to split the
 * activity when the program options allow only one person per activity and the session has more
 * than one person. Activation hooks the object space's Committing event. Confirming calls
 * SplitActivity on the current object and lets the save go on, while cancelling stops the commit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

using DevExpress.Xpo;

using DevExpress.ExpressApp.Win;

using DALMERO.Module.Models.Options;
using DevExpress.ExpressApp.Utils;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Clients;
using MilaRix.Models;








namespace DALMERO.Module.Win.ViewControllers
{
    public class SplitActivityOnSaveVC : ViewController
    {
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Initializes a new instance of this controller
        /// </summary>
        public SplitActivityOnSaveVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetViewNesting = Nesting.Root;
        }
        #region Methods

        
        protected override void OnActivated()
        {
            base.OnActivated();
            if (View != null && View.ObjectTypeInfo != null )
            {
                // This is an exact type comparison: subclasses of these types do not match and get
                // no prompt.
                if (View.ObjectTypeInfo.Type == typeof(ActivitySession) || View.ObjectTypeInfo.Type == typeof(GenericPerson_Activity))
                {
                    View.ObjectSpace.Committing += new EventHandler<CancelEventArgs>(ObjectSpace_Committing);
                }
            }
        }


        void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            // Example: with the option on and three people on the session, the prompt appears;
            // with one person, or with the option off, the save goes on unchanged.
            if (ApplicationOptions.GetInstance<ProgramOptions>(View.ObjectSpace).AllowOnlyOnePersonPerActivity && GetCount() > 1)
            {
                DialogResult resp = (Application as WinApplication).GetUserChoice(CaptionHelper.GetLocalizedText("Messages", "SplitActivityOnSave"), MessageBoxButtons.OKCancel);
                if (resp == DialogResult.OK)
                {
                    // SplitActivity runs inside the Committing handler, before the object space
                    // finishes committing.
                    if (View.ObjectTypeInfo.Type == typeof(ActivitySession))
                    {
                        (View.CurrentObject as ActivitySession).SplitActivity();
                    }
                    else if (View.ObjectTypeInfo.Type == typeof(GenericPerson_Activity))
                    {
                        (View.CurrentObject as GenericPerson_Activity).SplitActivity();
                    }
                }
                else
                {
                    // Cancelling the dialog cancels the whole save, leaving the changes unsaved in
                    // the object space.
                    e.Cancel = true;
                    
                }
            }
        }
        /// <summary>
        /// Returns the number of people on the session that the current object belongs to, which is
        /// either the session itself or the link's session.
        /// </summary>
        int GetCount()
        {
                if (View.ObjectTypeInfo.Type == typeof(ActivitySession))
                {
                    // For the types handled here, a null session or current object counts as zero.
                    ActivitySession session = View.CurrentObject as ActivitySession;
                    return session != null ? session.GenericPerson.Count : 0;
                }
                else if (View.ObjectTypeInfo.Type == typeof(GenericPerson_Activity))
                {
                    GenericPerson_Activity link = View.CurrentObject as GenericPerson_Activity;
                    return link != null && link.ActivitySession != null ? link.ActivitySession.GenericPerson.Count : 0;
                }
                else
                {
                    return 0;
                }
        }
        /// <summary>
        /// Actions to perform when this controller is deactivated
        /// </summary>
        protected override void OnDeactivated()
        {
            // Unregister Event Handlers
            View.ObjectSpace.Committing -= new EventHandler<CancelEventArgs>(ObjectSpace_Committing);
            // The handler is removed even where it was never added; that removal does nothing.
            base.OnDeactivated();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is the Container built in InitializeComponent and is disposed only on an
            // explicit dispose.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
