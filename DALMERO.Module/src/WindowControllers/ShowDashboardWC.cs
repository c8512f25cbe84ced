/*
 * Adds a Shelter Stats popup action to the main window that shows a detail view of the WSDashboard
 * returned by WSDashboard.GetInstance.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DALMERO.Module.Models.Options;
using DevExpress.ExpressApp.Xpo;

namespace DALMERO.Module.WindowControllers {
    public class ShowDashboardWC : WindowController {
        private System.ComponentModel.IContainer components;
        private PopupWindowShowAction actionDashboard;

        public ShowDashboardWC() {
            InitializeComponent();
            this.RegisterActions(components);
        }
        void actionDashboard_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // The cast to XPObjectSpace gives access to the Session that GetInstance takes, and
            // the same space backs the popup view.
            XPObjectSpace os = (XPObjectSpace)Application.CreateObjectSpace();
            WSDashboard dashboard = WSDashboard.GetInstance(os.Session);
            e.View = Application.CreateDetailView(os,dashboard);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionDashboard = new PopupWindowShowAction(this.components);
            this.actionDashboard.AcceptButtonCaption = null;
            this.actionDashboard.CancelButtonCaption = null;
            this.actionDashboard.Caption = "Shelter Stats";
            this.actionDashboard.Category = "View";
            this.actionDashboard.Id = "actionDashboard";
            this.actionDashboard.ImageName = "Dashboard";
            this.actionDashboard.Tag = null;
            this.actionDashboard.TypeOfView = null;
            this.actionDashboard.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.actionDashboard_CustomizePopupWindowParams);
            this.TargetWindowType = WindowType.Main;
        }
    }
}
