namespace OmegaSecurity.ViewControllers
{
    partial class ResetPasswordInterceptVC
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
