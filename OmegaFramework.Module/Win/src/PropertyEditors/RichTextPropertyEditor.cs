/*
 * Lets a string member be edited in a rich text box. Every text change in the box is reported to
 * the base editor. Stored text is loaded as RTF or as plain text, and the value handed back is
 * always the box's RTF.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using OmegaFramework.Module.Win.Controls;

namespace OmegaFramework.Module.Win.PropertyEditors
{
    /// <summary>
    /// Edits a string member as rich text; the member keeps the text in RTF.
    /// </summary>
    [PropertyEditor(typeof(string), "RichTextPropertyEditor", false)]
    public class RichTextPropertyEditor : WinPropertyEditor
    {
        public RichTextPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            var control = new RichEditWrapperControl();
            control.RichEdit.TextChanged += (s, e) => OnControlValueChanged();
            return control;
        }

        protected override void ReadValueCore()
        {
            var text = PropertyValue as string ?? "";
            var richEdit = ((RichEditWrapperControl)Control).RichEdit;
            // Only text that begins with the RTF header is loaded as RTF. Any other text, such as
            // a plain note, is shown as plain text, but once read back through GetControlValueCore
            // it comes out as RTF.
            if (text.StartsWith(@"{\rtf")) richEdit.Rtf = text;
            else richEdit.Text = text;
        }

        protected override object GetControlValueCore() => ((RichEditWrapperControl)Control).RichEdit.Rtf;
    }
}
