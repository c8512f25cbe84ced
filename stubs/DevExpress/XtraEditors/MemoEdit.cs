// Stand-in for the framework: a multi-line text editor, holding only what the program calls.
namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; }
    }
}
