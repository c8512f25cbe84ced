/*
 * Shows an object lookup for a parameter whose values are persistent objects. The list is loaded
 * from the parameter's session and object type and sorted ascending by the display member, and
 * each row is keyed by a hidden value-member column. CreateControl pre-selects the stored value,
 * and GetControlValueCore returns the selected key, which is null after the ellipsis button clears
 * it.
 */
namespace LorveRel.Module.Win.Controls.Parameters {
    using System;
    using System.Collections.Generic;
    using LorveRel.Module.BusinessObjects;
    using System.Windows.Forms;
    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.SystemModule;
    using MilaRix;
    using System.Collections;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    internal class LookupParameterEditor : ParameterEditor {
        IList selectedObjects;
        public LookupParameterEditor(SpreadsheetReportParameter parameter)
            : base(parameter) {
        }
        public override Control CreateControl() {
            LookUpEdit edit = new LookUpEdit();
            edit.Properties.ShowHeader = false;
            // A null NullText leaves the box blank when nothing is selected.
            edit.Properties.NullText = null;
            edit.Properties.Columns.Add(new LookUpColumnInfo(Parameter.DisplayMember));
            // The value column is added but hidden, so the drop-down shows display text only while
            // ValueMember still reads this field.
            LookUpColumnInfo valueColumnInfo = new LookUpColumnInfo(Parameter.ValueMember);
            valueColumnInfo.Visible = false;
            edit.Properties.Columns.Add(valueColumnInfo);
            // No filter criteria are given, so every object of the type is offered, ordered by its
            // display text.
            edit.Properties.DataSource = new XPCollection(Parameter.Session, Parameter.ObjectType, null, new SortProperty(Parameter.DisplayMember, DevExpress.Xpo.DB.SortingDirection.Ascending));
            edit.Properties.DisplayMember = Parameter.DisplayMember;
            edit.Properties.ValueMember = Parameter.ValueMember;
            edit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            edit.ButtonClick += lookup_ButtonClick;
            Control = edit;
            (Control as LookUpEdit).EditValue = TryGetValue<object>();
            // When the first read yields null, the value is read again as a Guid, and Guid.Empty
            // becomes null so the lookup shows nothing selected.
            if((Control as LookUpEdit).EditValue == null) {
                Guid? value = TryGetValue<Guid>();
                (Control as LookUpEdit).EditValue = value != null && value == Guid.Empty ? null : value;
            }
            return Control;
        }

        void lookup_ButtonClick(object sender, ButtonPressedEventArgs e) {
            if(e.Button.Kind == ButtonPredefines.Ellipsis) {
                (sender as LookUpEdit).EditValue = null;
            }
        }

        void ellipses_ButtonClick(object sender, ButtonPressedEventArgs e) {
            IObjectSpace objectSpace = AppHelper.Application.CreateObjectSpace();
            DevExpress.ExpressApp.ListView view = AppHelper.Application.CreateListView(objectSpace, Parameter.ObjectType, true);
            ShowViewParameters lookupSvp = new ShowViewParameters(view);
            lookupSvp.Context = TemplateContext.LookupWindow;
            lookupSvp.TargetWindow = TargetWindow.NewModalWindow;
            lookupSvp.NewWindowTarget = NewWindowTarget.Separate;
            DialogController dc = new DialogController();
            dc.Accepting += dc_Accepting;
            lookupSvp.Controllers.Add(dc);
            AppHelper.Application.ShowViewStrategy.ShowView(lookupSvp, new ShowViewSource(null, null));
        }

        void dc_Accepting(object sender, DialogControllerAcceptingEventArgs e) {
            selectedObjects = e.AcceptActionArgs.SelectedObjects;
        }

        public override object GetControlValueCore() {
            // Returns the value-member key of the selected row rather than the object itself, or
            // null when the choice was cleared.
            return (Control as LookUpEdit).EditValue;
        }
    }
}
