/*
 * Defines a report label that prints one value computed from a stored query result, and the
 * designer editor that chooses it. The chosen definition and result, format and extra criteria are
 * kept as a serialized QueryResultDetails string. At print time the Text getter loads that string,
 * runs the query through QueryResultHelper on the report's XPO session and caches the text. In
 * preview, double-clicking the label opens a drill-down view of the same details and criteria.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Utils;
using LorveRel.Module.Win.Controls;
using LorveRel.Module.Win.Helpers;

namespace LorveRel.Module.Win.Reporting {
    public class XRQueryResult : XRLabel, IXRQueryControl
    {
        /// <summary>
        /// Shared by every instance: when set, each computed value gets the elapsed query time
        /// appended.
        /// </summary>
        public static bool ShowQueryTime;

        [Editor(typeof(XRQueryResultEditor), typeof(UITypeEditor))] 
        public string QueryDetails { get; set; }

        /// <summary>
        /// Serialized QueryResultDetails; the editor, the Text getter, the drill-down and
        /// UpdateQueryDefinitionInfo all load it with Load and write it back with Save.
        /// </summary>
        [Browsable(false)]
        public string QueryDetailsString { get; set; }

        /// <summary>
        /// Caches the last computed text between reads.
        /// </summary>
        private string textValue;
        /// <summary>
        /// True while textValue is current; OnBeforePrint clears it so the next Text read
        /// recomputes once.
        /// </summary>
        private bool run = true;

        public XRQueryResult()
        {
            PreviewDoubleClick += XRQueryResult_PreviewDoubleClick;
        }

        /// <summary>
        /// Opens a drill-down view built from the saved details, narrowed by the label's current
        /// AdditionalCriteria.
        /// </summary>
        void XRQueryResult_PreviewDoubleClick(object sender, PreviewMouseEventArgs e)
        {
            var details = new QueryResultDetails();
            details.Load(QueryDetailsString);
            ShowDrillDownViewHelper.ShowView(details,AdditionalCriteria);
        }

        [Editor(typeof(XRQueryFilterEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        [SettingsBindable(true)]
        public string AdditionalCriteria { get; set; }
        [Browsable(false), TypeConverter(typeof(TypeToStringConverter))]
        public Type QueryDataType { get; set; }

        protected override void OnBeforePrint(PrintEventArgs e)
        {
            // Clearing run before the base call makes the first Text read during this print rerun
            // the query; later reads return the cached textValue.
            run = false;
            base.OnBeforePrint(e);
        }

        /// <summary>
        /// Re-reads the definition and result by their GlobalIDs and rewrites the saved details
        /// only if both are found; AdditionalCriteria is folded into the saved string at the same
        /// time.
        /// </summary>
        public void UpdateQueryDefinitionInfo(IObjectSpace space) {
            var details = new QueryResultDetails();
            details.Load(QueryDetailsString);
            var definition = space.FindObject<QueryDefinition>(new BinaryOperator("GlobalID", details.DefinitionOid));
            var result = space.FindObject<QueryResult>(new BinaryOperator("GlobalID", details.ResultOid));
            if (definition!=null && result!= null)
            {
                details.PopulateDetails(definition, result);
                details.AdditionalCriteria = AdditionalCriteria;
                QueryDetailsString = details.Save();
            }
        }

        public override string Text {
            get {
                // In design mode the label shows the stored QueryDetails name and no query runs.
                if (!DesignMode)
                {
                    // Before any OnBeforePrint, textValue is still null, so reads outside design
                    // mode return null.
                    if (run) return textValue;
                    run = true;
                    var details = new QueryResultDetails();
                    details.Load(QueryDetailsString);
                    // AdditionalCriteria comes from the property rather than the saved string, so
                    // criteria edited since the last save still apply.
                    details.AdditionalCriteria = AdditionalCriteria;
                    // Details missing either id return null here, while run is already true, so
                    // later reads before the next print return the older cached textValue.
                    if (details.DefinitionOid == Guid.Empty || details.ResultOid == Guid.Empty) return null;

                    var space = (((XafReport) Report).ObjectSpace as XPObjectSpace);
                    
                    {
                        var session = space.Session;
                        var rightNow = DateTime.Now;

                        // The view is disposed as soon as the value is read; the third argument
                        // tells GetTextValue whether the details list any fields.
                        using (var view = QueryResultHelper.CreateView(session, details))
                        {
                            textValue = QueryResultHelper.GetTextValue(details.ResultType, view, details.GetFields().Count > 0,
                                details.FormatString);
                        }
                        if (ShowQueryTime)
                        {
                            // A query taking half a second turns "42" into "42 (0.500 Sec)".
                            textValue = textValue + string.Format(" ({0} Sec)", DateTime.Now.Subtract(rightNow).TotalSeconds.ToString("n3"));
                        }
                        return textValue;
                    }
                }
                else
                {
                    return QueryDetails;
                }
            }
            set { base.Text = value; }
        }
        
    }
    
    /// <summary>
    /// Designer editor for QueryDetails that lets the user choose a query definition, a result and
    /// a format in a modal dialog.
    /// </summary>
    public class XRQueryResultEditor : UITypeEditor {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            if (provider != null) {
                var svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                var instance = (XRQueryResult) context.Instance; 
                if (svc != null && instance != null) {
                    var control = new XRQueryResultControl();
                    control.Dock = DockStyle.Fill;
                    var start = new QueryResultDetails();
                    // Prefills the dialog from the label's saved details so an existing choice is
                    // shown.
                    start.Load(instance.QueryDetailsString);
                    control.SetCurrentValue(start);
                    var dlg = new XtraForm();
                    try
                    {
                        dlg.Width = control.Width;
                        dlg.Height = control.Height + 40;
                        dlg.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                        dlg.Controls.Add(control);
                        dlg.StartPosition = FormStartPosition.CenterScreen;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // The details loaded from the previous string are updated in place
                            // rather than replaced.
                            var details = start;
                            details.PopulateDetails(control.SelectedQueryDefinition,control.SelectedQueryResult);
                            
                            details.AdditionalCriteria = instance.AdditionalCriteria;
                            details.FormatString = control.FormatString;
                            // The label's saved string, display name and data type are all set
                            // from the new details, and the name becomes the returned property
                            // value.
                            instance.QueryDetailsString = details.Save();
                            instance.QueryDetails = details.Name;
                            instance.QueryDataType = details.DataType;
                            value = instance.QueryDetails; 
                        }
                    }
                    finally
                    {
                        if (dlg != null)
                        {
                            dlg.Dispose();
                        }
                    }
                }
            }
            return value;
        }
    }
}
