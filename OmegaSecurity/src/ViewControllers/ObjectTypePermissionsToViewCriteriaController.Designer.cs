namespace OmegaSecurity.ViewControllers
{
    partial class ObjectTypePermissionsToViewCriteriaController
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
