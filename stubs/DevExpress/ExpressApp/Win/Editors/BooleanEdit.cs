// Stand-in for the framework: the check box of a Boolean property editor; only what the program calls.
namespace DevExpress.ExpressApp.Win.Editors
{
    public class BooleanEdit : DevExpress.XtraEditors.CheckEdit { }
}
