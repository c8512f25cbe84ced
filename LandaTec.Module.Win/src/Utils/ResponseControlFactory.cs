/*
 * Builds the editor for one survey response by delegating to a generic control factory and then
 * adjusting the result. It clears checkbox captions and fills an empty drop-down answer from a
 * matching option. It also applies a field's format string as an edit mask that doubles as the
 * display format. Callers such as FieldShortcutVC place the returned item's control in their own
 * panel.
 */
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Models.ResponseSets.ResponseTypes;
using System.Drawing.Drawing2D;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.Templates;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors.Repository;
using LandaTec.Module.Models.Templates.ReportDataTypes;
using LandaTec.Module.Models.FieldSets.FieldTypes;
using LandaTec.Module.Win.Editors;
using LandaTec.Module.Models.Options;
using LandaTec.Module.Win.CustomControls;
using MilaRix.Win;

namespace LandaTec.Module.Win.Utils
{
    public class ResponseControlFactory
    {
        public static ViewItem GenerateControl(LandaTec.Module.Models.ResponseSets.Response response, XafApplication application, IObjectSpace space)
        {
            // This is an exact type check rather than "is". A plain Response binds "Answer", and
            // every subclass, for example ResponseDropDown, binds "AnswerValue".
            string path = ((response.GetType() == typeof(LandaTec.Module.Models.ResponseSets.Response)) ? "Answer" : "AnswerValue");
            ViewItem item = MilaRix.Win.Utils.ControlFactory.GenerateControl(response, path, application, space);
            if (item.Control is BooleanEdit)
            {
                //supress caption for checkbox
                (item.Control as BooleanEdit).Text = null;
            }
            // This runs only when no option is selected yet, so an existing selection is never
            // replaced.
            if (response is LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseDropDown && (response as LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseDropDown).AnswerValue == null)
            {
                // The lookup needs both the stored text answer and the field. The criteria matches
                // options of this field whose Name starts with the answer, so an answer "Yes"
                // matches "Yes" and also "Yes - always".
                if (response.Answer != null && response.FieldDetails != null)
                {
                    //find the first matching drop-down respones option on the field and treat that as the answer value.
                    FieldDropDownResponseOption foundResponseOption = space.FindObject<FieldDropDownResponseOption>(new GroupOperator(GroupOperatorType.And,
                                                                                                                    new BinaryOperator("DropDownField", response.FieldDetails.Field.Oid),
                                                                                                                    new BinaryOperator("Name", response.Answer + "%", BinaryOperatorType.Like)));
                    // With no match, AnswerValue stays null.
                    if (foundResponseOption != null)
                    {
                        (response as LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseDropDown).AnswerValue = foundResponseOption;
                    }
                }
            }
            //Guard
            if (response.FieldDetails != null && response.FieldDetails.Field is IHaveFormatString)
            {
                (item.Control as TextEdit).Properties.Mask.EditMask = (response.FieldDetails.Field as IHaveFormatString).FormatString;
                (item.Control as TextEdit).Properties.Mask.UseMaskAsDisplayFormat = true;
            }
            // By this point the drop-down response object itself may have been changed, not only
            // its editor.
            return item;
        }

        }
}
