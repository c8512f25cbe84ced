/*
 * Defines a report pivot grid bound to a stored query definition, plus the designer editor that
 * picks one. Choosing a query in the editor copies the definition's GlobalID, criteria, name and
 * object type onto the grid and restores its saved pivot layout. UpdateQueryDefinitionInfo with an
 * object space refreshes that copy by GlobalID. At print time the grid reloads its data from the
 * report's object space, filtered by the stored criteria and, when set, the extra
 * AdditionalCriteria.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraReports.UI;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Utils;
using LorveRel.Module.Win.Controls;
using MilaRix;

namespace LorveRel.Module.Win.Reporting {
    public class XRQueryPivotGrid : XRPivotGrid, IXRQueryControl
    {
        /// <summary>
        /// Holds the chosen definition's name for display; editing it opens the query selector
        /// instead of taking typed text.
        /// </summary>
        [Editor(typeof(XRQueryPivotGridEditor), typeof(UITypeEditor))] 
        public string QueryDetails { get; set; }
        /// <summary>
        /// GlobalID of the chosen QueryDefinition, the key used to find it again when refreshing.
        /// </summary>
        [Browsable(false)]
        public Guid? QueryOid { get; set; }
        [Browsable(false)]
        public string QueryCriteria { get; set; }
        [ValueConverter(typeof(TypeToStringConverter))]
        public Type QueryDataType { get; set; }

        /// <summary>
        /// Edited with the filter builder and combined with QueryCriteria by And at print time.
        /// </summary>
        [Editor(typeof(XRQueryFilterEditor), typeof(UITypeEditor))] 
        [Browsable(true)]
        [SettingsBindable(true)]
        public string AdditionalCriteria { get; set; }

        protected override void BeforeReportPrint() {
            base.BeforeReportPrint();
            // Without a query type the grid keeps whatever data source it already has.
            if (QueryDataType != null) {
                var space = ((XafReport) Report).ObjectSpace;

                var criteria = CriteriaOperator.Parse(QueryCriteria);
                // With QueryCriteria "[Amount] > 100" and AdditionalCriteria "[Region] = 'North'",
                // the collection is loaded with an And group of both parsed operators, so only
                // objects matching both appear.
                if (!String.IsNullOrEmpty(AdditionalCriteria)) {
                    criteria = new GroupOperator(GroupOperatorType.And, criteria,
                        CriteriaOperator.Parse(AdditionalCriteria));
                }

                DataSource = space.CreateCollection(QueryDataType, criteria,
                    new SortProperty[] {});
                PerformLayout();
            }
        }

        public void UpdateQueryDefinitionInfo(IObjectSpace space) {
            
            // Refreshes only a grid that already points at a query; if no definition with that
            // GlobalID is found, the stored values are left as they were.
            if (QueryOid.HasValue && QueryDataType != null)
            {
                var definition = space.FindObject<QueryDefinition>(new BinaryOperator("GlobalID", QueryOid.Value));
                if (definition != null)
                {
                    UpdateQueryDefinitionInfo(definition);
                }
            }
        }

        /// <summary>
        /// Copies the definition onto the grid, then rebinds data and restores the saved pivot
        /// layout when the definition carries one.
        /// </summary>
        internal void UpdateQueryDefinitionInfo(QueryDefinition definition) {
            QueryOid = definition.GlobalID;
            QueryCriteria = definition.Criteria;
            QueryDetails = definition.Name;
            QueryDataType = ReflectionHelper.GetType(definition.ObjectTypeName);
            var content = definition.PivotGridSettingsContent;
            // A definition without saved pivot settings keeps the grid's current data source and
            // layout.
            if (content == null) return;
            using (var stream = new MemoryStream())
            {
                stream.Write(content, 0, content.Length);
                // Writing leaves the position at the end of the stream, so it is rewound or the
                // restore would read nothing.
                stream.Position = 0;
                var space = ((XafReport)Report).ObjectSpace;
                // The data source is assigned before the layout is restored and uses only the
                // definition's criteria, not AdditionalCriteria.
                DataSource = space.CreateCollection(QueryDataType, CriteriaOperator.Parse(QueryCriteria), new SortProperty[] { });
                RestoreLayoutFromStream(stream);
            }
        }
    }

    /// <summary>
    /// Designer editor for QueryDetails that lets the user pick a QueryDefinition in a modal
    /// dialog.
    /// </summary>
    public class XRQueryPivotGridEditor : UITypeEditor {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            if (provider != null) {
                var svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                var instance = (XRQueryPivotGrid) context.Instance; 
                if (svc != null && instance != null) {
                    var control = new XRPivotGridQuerySelectionControl();
                    control.Dock = DockStyle.Fill;
                    // Preselects the definition the grid already points at, if any.
                    control.SetCurrentValue(instance.QueryOid);
                    var dlg = new XtraForm();
                    try
                    {
                        dlg.Width = control.Width;
                        dlg.Height = control.Height + 40;
                        dlg.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                        dlg.Controls.Add(control);
                        dlg.StartPosition = FormStartPosition.CenterScreen;
                        // On OK with a selection the grid is updated and the definition's name
                        // becomes the property value; with no selection or on cancel the old value
                        // is returned.
                        if (dlg.ShowDialog() == DialogResult.OK) {
                            SelectedQueryDefinition = control.SelectedQueryDefinition;
                            if (SelectedQueryDefinition != null)
                            {
                                instance.UpdateQueryDefinitionInfo(SelectedQueryDefinition);
                            }
                            value = SelectedQueryDefinition == null ? value : SelectedQueryDefinition.Name;
                        }
                    }
                    finally
                    {
                        // The dialog is disposed even if showing it or updating the grid throws.
                        if (dlg != null)
                        {
                            dlg.Dispose();
                        }
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// Keeps the last definition chosen through this editor instance; it stays null until a
        /// dialog is accepted.
        /// </summary>
        public QueryDefinition SelectedQueryDefinition { get; private set; }
    }
}
