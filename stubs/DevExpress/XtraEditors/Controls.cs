// Stand-in for the framework: the editor buttons, lookup columns and text styles of its editors.
using System;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Only Ellipsis exists in this stub; DevExpress defines many more kinds, such as Combo and
    /// Close.
    /// </summary>
    public enum ButtonPredefines { Ellipsis }
    public enum TextEditStyles { Standard, HideTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; }
        public bool Visible { get; set; } = true;
    }
}
