/*
 * Provides the modal property-grid editor for a query control's AdditionalCriteria string. It
 * reads the edited control's report. When that report has a data type, it shows a popup holding a
 * filter builder over the control's QueryDataType, seeded with the current criteria text. The new
 * filter string is returned only if the user accepts; otherwise the original value comes back
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.XtraEditors;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraReports.Native.Data;
using DevExpress.XtraReports.UI;
using MilaRix;

namespace LorveRel.Module.Win.Reporting {
    public class XRQueryFilterEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var control = context.Instance as XRControl;
            var report = (control.Report as XafReport);
            // Without a report data type no dialog is shown and the incoming value passes straight
            // through.
            if (report.DataType != null )
            {
                using (PopupForm form = new PopupForm())
                {
                    form.AutoShrink = false;
                    form.ClientSize = new Size(500, 320);
                    form.StartPosition = FormStartPosition.CenterScreen;
                    SimpleAction okAction = new SimpleAction() { ActionMeaning = ActionMeaning.Accept };
                    okAction.Caption = CaptionHelper.GetLocalizedText("DialogButtons", "OK");
                    form.ButtonsContainer.Register(okAction);
                    SimpleAction cancelAction = new SimpleAction() { ActionMeaning = ActionMeaning.Cancel };
                    cancelAction.Caption= CaptionHelper.GetLocalizedText("DialogButtons", "Cancel");

                    var editor = new FilterEditorControl();
                    new FilterEditorControlHelper(AppHelper.Application, report.ObjectSpace).Attach(editor);
                    // The criteria 1 = 2 matches no object, so the collection stays empty and only
                    // supplies the query type to the filter builder without loading rows.
                    var list = report.ObjectSpace.CreateCollection((control as IXRQueryControl).QueryDataType, CriteriaOperator.Parse("1 = 2"));
                    // The proxy combines the empty list with the report's parameters and the
                    // report itself as the builder's source.
                    editor.SourceControl = new DataSourceProxy(provider, list, (string) null, report.Parameters,
                        report);
                    editor.FilterString = (string) value;

                    form.AddControl(editor, CaptionHelper.GetLocalizedText("Captions", "FilterBuilder"));
                    // Only an accepted dialog replaces the value; on cancel or close the filter
                    // text the user typed is discarded.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        value = editor.FilterString;
                    }
                }

            }
            return value;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
