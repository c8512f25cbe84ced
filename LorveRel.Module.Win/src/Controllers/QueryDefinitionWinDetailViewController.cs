/*
 * Adds the Windows pivot grid behaviour to the QueryDefinition detail view. Once the analysis
 * editor's control exists, it configures the pivot grid, enables Run Designer and hooks the grid's
 * events. It keeps six display flags of the current QueryDefinition in step with the grid's
 * OptionsView whenever one of them changes. Double-clicking a cell opens a modal, read-only list
 * of the objects behind that cell. The list uses a "_DrillDown" model view whose columns are
 * rebuilt from the pivot's row and column areas. Run Designer edits the live grid and saves its
 * settings back to the current object, and OnDeactivated removes the event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.PivotChart;
using DevExpress.ExpressApp.PivotChart.Win;
using DevExpress.ExpressApp.PivotGrid.Win;
using DevExpress.Persistent.Base;
using DevExpress.XtraGrid;
using DevExpress.XtraPivotGrid;
using DevExpress.ExpressApp.Model;
using System.Data.OleDb;
using System.Windows.Forms;
using DevExpress.Utils;
using LorveRel.Module.BusinessObjects;
using System.Collections;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.LookAndFeel;
using LorveRel.Module.Controllers;

namespace LorveRel.Module.Win.Controllers {
    // For more typical usage scenarios, be sure to check out http://documentation.devexpress.com/#Xaf/clsDevExpressExpressAppViewControllertopic.
    public partial class QueryDefinitionWinDetailViewController : QueryDefinitionDetailViewController {
        public QueryDefinitionWinDetailViewController() {
            InitializeComponent();
            // Registers the action created in InitializeComponent with this controller.
            RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // The Enabled entry under this controller's Name stays false until SetAnalysisSettings
            // runs, so the designer can't open before the pivot control exists.
            actionRunQueryDesigner.Enabled[Name] = false;
        }
        /// <summary>
        /// The view's "Self" item as an AnalysisEditorWin. It is null when the item is missing or
        /// has another type, and again after deactivation.
        /// </summary>
        AnalysisEditorWin analysis;
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            analysis = (View as DetailView).FindItem("Self") as AnalysisEditorWin;
            if (analysis != null) {
                // When the control isn't created yet, setup waits for ControlCreated; otherwise it
                // runs at once.
                if (analysis.Control == null) {
                    analysis.ControlCreated += new EventHandler<EventArgs>(
                        analysis_ControlCreated);
                } else {
                    SetAnalysisSettings();
                }
            }
            // Removed again in OnDeactivated.
            View.ObjectSpace.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            
            // Does nothing while the analysis control doesn't exist yet.
            UpdatePivotGridView();
        }

        /// <summary>
        /// Runs once per editor control, either directly or through ControlCreated. It enables the
        /// designer action, hides the tab header and hooks the grid events. The OptionsLayout flags
        /// make a saved layout include all options, appearance, column layout and format rules.
        /// </summary>
        private void SetAnalysisSettings() {
            actionRunQueryDesigner.Enabled[Name] = true;
            analysis.Control.TabControl.ShowTabHeader = DefaultBoolean.False;
            analysis.Control.PivotGrid.CellDoubleClick += new PivotCellEventHandler(PivotGrid_CellDoubleClick);
            analysis.Control.PivotGrid.DataSourceChanged += new EventHandler(PivotGrid_DataSourceChanged);
            analysis.Control.PivotGrid.OptionsLayout.StoreAllOptions = true;
            analysis.Control.PivotGrid.OptionsLayout.StoreAppearance = true;
            analysis.Control.PivotGrid.OptionsLayout.StoreLayoutOptions = true;
            analysis.Control.PivotGrid.OptionsLayout.StoreFormatRules = true;
            analysis.Control.PivotGrid.OptionsLayout.Columns.StoreAllOptions = true;
            analysis.Control.PivotGrid.OptionsLayout.Columns.StoreAppearance = true;
            analysis.Control.PivotGrid.OptionsLayout.Columns.StoreLayout = true;
            analysis.Control.PivotGrid.OptionsBehavior.HorizontalScrolling = PivotGridScrolling.Control;
            analysis.DataSourceCreating += analysis_DataSourceCreating;
            analysis.DataSourceCreated += analysis_DataSourceCreated;
        }
        private void analysis_ControlCreated(object sender, EventArgs e) {
            SetAnalysisSettings();
        }
        /// <summary>
        /// When MaxRowsForDesigner is positive, caps the XPCollection inside the ProxyCollection;
        /// zero or less leaves it unlimited. With 500, at most 500 objects are loaded. A null data
        /// source returns early.
        /// </summary>
        void analysis_DataSourceCreated(object sender, DataSourceCreatedEventArgs e) {
            if (e.DataSource == null) {
                return;
            }
                QueryDefinition dto = e.AnalysisInfo as QueryDefinition;
                if (dto.MaxRowsForDesigner > 0) {
                    ((e.DataSource as ProxyCollection).OriginalCollection as DevExpress.Xpo.XPCollection).TopReturnedObjects = dto.MaxRowsForDesigner;
                }
        }
        void analysis_DataSourceCreating(object sender, DataSourceCreatingEventArgs e) {
                QueryDefinition dto = e.AnalysisInfo as QueryDefinition;
                if (dto.DataType == null)
                    return;
        }
        /// <summary>
        /// Walks a dotted path one property at a time through reflection. "Customer.Name" on a type
        /// T yields the type of T.Customer's Name property. A null type, an empty path or any
        /// segment that isn't found gives null.
        /// </summary>
        private Type FindPropertyType(String path, Type datatype) {
            if (datatype == null || String.IsNullOrEmpty(path)) {
                return null;
            }
            Type currentType = datatype;
            String[] properties = path.Split('.');
            foreach (String propertyName in properties) {
                System.Reflection.PropertyInfo property = currentType.GetProperty(propertyName);
                if (property == null) {
                    return null;
                }
                currentType = property.PropertyType;
            }
            return currentType;
        }
        void PivotGrid_DataSourceChanged(object sender, EventArgs e) {
            // Only for a QueryDefinition that hasn't been saved yet and has more than 30
            // filter-area fields: 31 fields are all hidden, while 30 stay visible.
            if (analysis.Control.PivotGrid.GetFieldsByArea(PivotArea.FilterArea).Count > 30
                && View.ObjectSpace.IsNewObject(View.CurrentObject)) {
                List<PivotGridField> columns = analysis.Control.PivotGrid.GetFieldsByArea(PivotArea.FilterArea);
                for (int i = 0; i < columns.Count; i++) {
                    columns[i].Visible = false;
                }
            }

        }

        void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e) {
            List<string> updateProperties = new List<string>()
            {
                "ShowRowGrandTotal"
                ,"ShowColumnGrandTotal"
                ,"ShowFilterHeaders"
                ,"ShowDataHeaders"
                ,"ShowRowHeaders"
                ,"ShowColumnHeaders"
            };

            // Only these six properties feed UpdatePivotGridView; changes to any other property
            // are ignored.
            if (updateProperties.Contains(e.PropertyName)) {
                UpdatePivotGridView();
            }

        }


        protected override void OnDeactivated() {
            // A new delegate with the same target and method compares equal, so this removes the
            // earlier subscription.
            View.ObjectSpace.ObjectChanged -= new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            if (analysis != null) {
                analysis.ControlCreated -= new EventHandler<EventArgs>(analysis_ControlCreated);
                if (analysis.Control != null && analysis.Control.PivotGrid != null) {
                    analysis.Control.PivotGrid.DataSourceChanged -= new EventHandler(PivotGrid_DataSourceChanged);
                    analysis.Control.PivotGrid.CellDoubleClick -= new PivotCellEventHandler(PivotGrid_CellDoubleClick);
                }
                // Clearing the field makes the null checks in later calls skip the grid.
                analysis = null;
            }
            base.OnDeactivated();
        }

        private void UpdatePivotGridView() {
            // Skips quietly until the editor and its pivot grid exist. The cast below assumes the
            // current object is a QueryDefinition.
            if (analysis != null && analysis.Control != null && analysis.Control.PivotGrid != null) {

                    QueryDefinition dto = (View.CurrentObject as QueryDefinition);
                    analysis.Control.PivotGrid.OptionsView.ShowColumnGrandTotals = dto.ShowColumnGrandTotal;
                    analysis.Control.PivotGrid.OptionsView.ShowRowGrandTotals = dto.ShowRowGrandTotal;
                    analysis.Control.PivotGrid.OptionsView.ShowFilterHeaders = dto.ShowFilterHeaders;
                    analysis.Control.PivotGrid.OptionsView.ShowDataHeaders = dto.ShowDataHeaders;
                    analysis.Control.PivotGrid.OptionsView.ShowRowHeaders = dto.ShowRowHeaders;
                    analysis.Control.PivotGrid.OptionsView.ShowColumnHeaders = dto.ShowColumnHeaders;
                analysis.Control.PivotGrid.Refresh();

            }
        }

        private void PivotGrid_CellDoubleClick(object sender, PivotCellEventArgs e) {
            List<Guid> oids = new List<Guid>();
            // CreateDrillDownDataSource returns the source rows behind the clicked cell.
            // ListSourceRowIndex points into the grid's DataSource list, which is where each row's
            // Oid is read from.
            foreach (PivotDrillDownDataRow row in e.CreateDrillDownDataSource()) {
                object fieldValue = ReflectionHelper.GetMemberValue((analysis.Control.PivotGrid.DataSource as IList)[row.ListSourceRowIndex], "Oid");
                // The cast requires the data type's Oid to be a Guid.
                Guid oid = (Guid)fieldValue;
                oids.Add(oid);
            }

                Type dataType = (View.CurrentObject as QueryDefinition).DataType;

                IModelListView listViewModel = GetDrillDownListViewModel();
                // A nested object space keeps the drill-down list apart from the detail view's own
                // objects.
                IObjectSpace nestedObjectSpace = ObjectSpace.CreateNestedObjectSpace();
                CollectionSourceBase cs = Application.CreateCollectionSource(
                    nestedObjectSpace, dataType, listViewModel.Id);
                // The criterion is keyed by this controller's Name and limits the list to the
                // collected Oids.
                cs.Criteria.Add(Name, new InOperator("Oid", oids));

                ShowViewParameters parameters = new ShowViewParameters(Application.CreateListView(listViewModel, cs, true));
                // Opens as a modal window separate from the current frame.
                parameters.TargetWindow = TargetWindow.NewModalWindow;
                parameters.NewWindowTarget = NewWindowTarget.Separate;
                parameters.Context = TemplateContext.View;
                Application.ShowViewStrategy.ShowView(parameters,
                    new ShowViewSource(Frame, null));                
        }
        private string GetDrillDownListViewId() {
                Type type = (View.CurrentObject as QueryDefinition).DataType;
                string listViewId = Application.FindListViewId(type);
                // Appends "_DrillDown" to the default list view id of the data type. For example,
                // "Order_ListView" becomes "Order_ListView_DrillDown".
                return listViewId + "_DrillDown";
        }
        private IModelListView GetDrillDownListViewModel() {
            string viewId = GetDrillDownListViewId();
            // Reuses the model node when it exists and otherwise creates one with a
            // GridListEditor. On each call the columns are cleared and rebuilt, so they follow the
            // current pivot layout.
            IModelListView listViewModel = Application.FindModelView(viewId) as IModelListView;

                IModelClass objectMV = Application.Model.BOModel.GetClass((View.CurrentObject as QueryDefinition).DataType);
                if (listViewModel == null) {
                    listViewModel = Application.Model.Views.AddNode<IModelListView>(viewId);
                    listViewModel.ModelClass = objectMV;
                    listViewModel.EditorType = typeof(DevExpress.ExpressApp.Win.Editors.GridListEditor);
                }
                listViewModel.Columns.ClearNodes();
                // The first column is the default property, or the key property when the class has
                // no default.
                String defproperty = String.IsNullOrEmpty(objectMV.DefaultProperty) ? objectMV.KeyProperty : objectMV.DefaultProperty;
                IModelColumn defColumn = listViewModel.Columns.AddNode<IModelColumn>(defproperty);
                defColumn.PropertyName = defproperty;
                // Single requires exactly one member with that name and throws otherwise.
                IModelMember member = objectMV.AllMembers.Single(x => x.Name == defproperty);
                defColumn.Caption = member != null ? member.Caption : defproperty;
                defColumn.Index = 0;
                int i = 1;
                // Row-area fields come next in pivot order, skipping unbound-expression fields and
                // the default property. With the default column at 0 and two row fields, those get
                // indexes 1 and 2.
                foreach (PivotGridField field in analysis.Control.PivotGrid.GetFieldsByArea(PivotArea.RowArea)) {
                    if (!field.IsUnboundExpression && field.FieldName != objectMV.DefaultProperty) {
                        IModelColumn listColumn = listViewModel.Columns.AddNode<IModelColumn>(field.FieldName);
                        listColumn.PropertyName = field.FieldName;
                        // Dotted paths take the pivot field's caption. Plain names take the
                        // caption from the class's members, inherited ones included.
                        if (field.FieldName.Contains('.')) {
                            listColumn.Caption = field.Caption;
                        } else {
                            IModelMember fieldMember = objectMV.AllMembers[field.FieldName];
                            listColumn.Caption = fieldMember != null ? fieldMember.Caption : field.Caption;
                        }
                        listColumn.Index = i++;
                    }
                }
                // Column-area fields continue the numbering from i and take the pivot field's
                // caption directly.
                foreach (PivotGridField field in analysis.Control.PivotGrid.GetFieldsByArea(PivotArea.ColumnArea)) {
                    if (field.FieldName != objectMV.DefaultProperty) {
                        IModelColumn listColumn = listViewModel.Columns.AddNode<IModelColumn>(field.FieldName);
                        listColumn.PropertyName = field.FieldName;
                        listColumn.Caption = field.Caption;
                        listColumn.Index = i++;
                    }
                }

                // The drill-down list is read-only: no new, delete or edit.
                listViewModel.AllowNew = false;
                listViewModel.AllowDelete = false;
                listViewModel.AllowEdit = false; // Allow edit is treated specially by the Win Platform, the editor is made readonly, but the grid control is still editable in code.

                return listViewModel;
        }


        /// <summary>
        /// A one-shot handler that unsubscribes itself first and then turns off editing, adding and
        /// deleting rows on the grid's main GridView.
        /// </summary>
        private void grid_DefaultViewChanged(object sender, EventArgs e) {
            GridControl grid = sender as GridControl;
            grid.DefaultViewChanged -= new EventHandler(grid_DefaultViewChanged);
            (grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView).OptionsBehavior.Editable = false;
            (grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView).OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            (grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView).OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
        }


        private void actionRunQueryDesigner_Execute(object sender, SimpleActionExecuteEventArgs e) {
            using (XafPivotGridDesignerForm designer = new XafPivotGridDesignerForm(UserLookAndFeel.Default)) {
                // The designer works on the live pivot grid. Settings are saved to the current
                // object as IAnalysisInfo after the dialog closes, whatever result it returns.
                if (analysis != null && analysis.Control.PivotGrid != null) {
                    designer.Focus();
                    designer.InitEditingObject(analysis.Control.PivotGrid);
                    designer.ShowDialog();
                    PivotGridSettingsHelper.SavePivotGridSettings(new PivotGridControlSettingsStore(analysis.Control.PivotGrid), View.CurrentObject as IAnalysisInfo);
                    analysis.Control.PivotGrid.Site = null;
                }
            }

        }
    }
}
