/*
 * Adds an action to FieldDetails list views that renumbers Order from the rows' current order in
 * the grid. Rows are read straight from the grid's main view, so the sort shown on screen decides
 * the new numbers. Each changed row is saved inside a BeginDataUpdate/EndDataUpdate pair, so the
 * grid is not refreshed during the loop.
 */
using System.ComponentModel;

using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Win.MenuBuilders;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using LandaTec.Module.Win.CustomControls;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;

namespace LandaTec.Module.Win.ViewControllers
    {
    public class AutoOrderFieldDetailsVC : ViewController
        {
        private IContainer components;
        private SimpleAction actionAutoOrderFieldDetails;

        public AutoOrderFieldDetailsVC()
            {
            InitializeComponent();
            TargetObjectType = typeof(FieldDetails);
            TargetViewType = ViewType.ListView;
            TypeOfView=typeof(DevExpress.ExpressApp.ListView);

            RegisterActions(components);
            }

        private void actionAutoOrderFieldDetails_Execute(object sender, SimpleActionExecuteEventArgs e)
            {
                ((this.View as DevExpress.ExpressApp.ListView).Control as GridControl).MainView.BeginDataUpdate();
                // The count is taken once, and row handles 0 to rowCount-1 are visited in grid
                // order.
                int rowCount = ((this.View as DevExpress.ExpressApp.ListView).Control as GridControl).MainView.RowCount;
                for (int i = 0; i < rowCount; i++)
                {
                    FieldDetails item = ((this.View as DevExpress.ExpressApp.ListView).Control as GridControl).MainView.GetRow(i) as FieldDetails;
                    // Rows that are not FieldDetails come back null and are skipped, but i still
                    // counts. If the second row is null, the third row gets Order 30.
                    if (item != null)
                    {
                        // Orders go up in steps of 10 (10, 20, 30), which leaves room to slot a
                        // row in between later.
                        item.Order = (i + 1) * (int)10;
                        item.Save();
                    }
                }
                ((this.View as DevExpress.ExpressApp.ListView).Control as GridControl).MainView.EndDataUpdate();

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
            actionAutoOrderFieldDetails = new SimpleAction(components);
            actionAutoOrderFieldDetails.Caption = "Auto Order Field Details";
            actionAutoOrderFieldDetails.ConfirmationMessage = null;
            actionAutoOrderFieldDetails.Id = "actionAutoOrderFieldDetails";
            actionAutoOrderFieldDetails.ImageName = null;
            actionAutoOrderFieldDetails.Shortcut = null;
            actionAutoOrderFieldDetails.Tag = null;
            actionAutoOrderFieldDetails.TargetObjectsCriteria = null;
            actionAutoOrderFieldDetails.TargetViewId = null;
            actionAutoOrderFieldDetails.ToolTip = null;
            actionAutoOrderFieldDetails.TypeOfView = null;
            actionAutoOrderFieldDetails.Execute += new SimpleActionExecuteEventHandler(actionAutoOrderFieldDetails_Execute);
            }
        }
    }
