// Stand-in for the framework: the base of property editors that create a Windows Forms control; only what the program calls.
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Win.Editors
{
    public abstract class WinPropertyEditor : PropertyEditor
    {
        protected WinPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        public new System.Windows.Forms.Control Control => base.Control as System.Windows.Forms.Control;

        protected override void Dispose(bool disposing) { if (disposing) Control?.Dispose(); }
    }
}
