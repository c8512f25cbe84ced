/*
 * Lets a permitted user switch their own account to a single security role and log off, so the
 * application can be entered again with that role's permissions. On activation the action is shown
 * only when the current user is an OmegaUser with AllowSecurityPreview, and its items are filled
 * from the roles read through an object space held until deactivation. Picking a role rewrites the
 * current user's roles in a separate object space, commits, and logs off; the last item only
 * reloads the list.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Xpo;
using OmegaSecurity.Models;
using MilaRix;

namespace OmegaSecurity.WindowControllers
{
    public class PreviewSecurityWC : WindowController
    {
        /// <summary>
        /// Held from OnActivated to OnDeactivated and used only to read roles for the choice list.
        /// </summary>
        private IObjectSpace space;
        private IContainer components;
        private SingleChoiceAction actionPreviewSecurity;

        public PreviewSecurityWC()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            bool allow = SecuritySystem.CurrentUser is OmegaUser && ((SecuritySystem.CurrentUser as OmegaUser).AllowSecurityPreview);
            // Keying Active by the controller's Name hides the action for users without preview
            // rights.
            actionPreviewSecurity.Active[Name] = allow;

            if (allow)
            {
                space = Application.CreateObjectSpace();
                CreateRoleList();
            }
        }

        protected override void OnDeactivated()
        {
            if (space != null)
            {
                space.Dispose();
                space = null;
            }
            base.OnDeactivated();
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DevExpress.ExpressApp.Actions.ChoiceActionItem")]
        private void CreateRoleList()
        {
            actionPreviewSecurity.Items.Clear();
            // Refresh rereads the long-lived space, so roles added since activation show up when
            // the list is rebuilt.
            space.Refresh();
            foreach (SecuritySystemRole role in space.CreateCollection(typeof(SecuritySystemRole)))
            {
                actionPreviewSecurity.Items.Add(new ChoiceActionItem(role.Name, role.Oid));
            }

            // Guid.Empty marks this item as the reload command rather than a role, and BeginGroup
            // sets it apart from the role items.
            actionPreviewSecurity.Items.Add(new ChoiceActionItem("Refresh Roles", Guid.Empty) { BeginGroup = true });
        }

        private void actionPreviewSecurity_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {

            Guid oid = (Guid)e.SelectedChoiceActionItem.Data;
            if (oid == Guid.Empty)
            {
                CreateRoleList();
                return;
            }

            using (IObjectSpace os = Application.CreateObjectSpace())
            {
                SecuritySystemUser user = os.GetObjectByKey<SecuritySystemUser>(SecuritySystem.CurrentUserId);
                SecuritySystemRole role = os.GetObjectByKey<SecuritySystemRole>(oid);
                // The user's roles are emptied by always removing the first entry until none
                // remain, then only the chosen role is added and committed, so the change is
                // stored on the account itself.
                while (user.Roles.Count > 0)
                {
                    user.Roles.Remove(user.Roles[0]);
                }
                user.Roles.Add(role);
                user.Save();
                os.CommitChanges();
                // ExitWithoutPrompting is set before LogOff is called.
                AppHelper.ExitWithoutPrompting = true;
                Application.LogOff();
            }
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
            actionPreviewSecurity = new SingleChoiceAction(components);
            // 
            // actionPreviewSecurity
            // 
            actionPreviewSecurity.Caption = "Preview Security As";
            actionPreviewSecurity.Category = "RecordsNavigation";
            actionPreviewSecurity.ConfirmationMessage = null;
            actionPreviewSecurity.Id = "actionPreviewSecurity";
            actionPreviewSecurity.ImageName = "BO_Security_Permission";
            actionPreviewSecurity.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            actionPreviewSecurity.ShowItemsOnClick = true;
            actionPreviewSecurity.ToolTip = null;
            actionPreviewSecurity.Execute += actionPreviewSecurity_Execute;
            // 
            // PreviewSecurityWC
            // 
            Actions.Add(actionPreviewSecurity);
            TargetWindowType = WindowType.Main;
        }
    }
}
