/*
 * Adds a toolbar action to the AppliedModelDiffs users list that opens a modal lookup of security
 * roles. When the lookup is accepted, it adds every user of each selected role to the
 * AppliedModelDiffs record shown in the owning detail view.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security.Strategy;
using OmegaSecurity.Models;

namespace OmegaSecurity.ViewControllers
{
    public partial class AddRolesToModelDiffsVC : ViewController
    {
        

        public AddRolesToModelDiffsVC()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Reuses the link action's image, so a LinkUnlinkController must be present in the
            // frame.
            actionImportUsersFromRole.ImageName = Frame.GetController<LinkUnlinkController>().LinkAction.ImageName;
        }


        private void actionImportUsersFromRole_Execute(object sender, SimpleActionExecuteEventArgs e)
        {


            // The role list shares the current view's object space, so the roles and users it
            // yields belong to the same object space as the record that receives them.
            e.ShowViewParameters.CreatedView = Application.CreateListView(View.ObjectSpace, typeof(SecuritySystemRole), false);
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            e.ShowViewParameters.Context = TemplateContext.LookupWindow;
            DialogController dc = new DialogController();
            // Nothing is committed on accept; the users are only added to the unsaved record and
            // are saved with it.
            dc.SaveOnAccept = false;
            dc.Accepting += new System.EventHandler<DialogControllerAcceptingEventArgs>(dc_Accepting);
            e.ShowViewParameters.Controllers.Add(dc);

        }

        void dc_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            (sender as DialogController).Accepting -= new System.EventHandler<DialogControllerAcceptingEventArgs>(dc_Accepting);
            
            foreach (SecuritySystemRole role in (sender as DialogController).Window.View.SelectedObjects )
            {
                foreach (SecuritySystemUser user in role.Users)
                {
                    ((View.ObjectSpace.Owner as DetailView).CurrentObject as AppliedModelDiffs).AddUser(user);
                }
            }
            (sender as DialogController).Accepting -= new System.EventHandler<DialogControllerAcceptingEventArgs>(dc_Accepting);
            
        }

        
    }
}
