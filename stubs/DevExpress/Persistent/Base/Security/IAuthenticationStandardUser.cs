// Stand-in for the framework: the user contract that standard (name and password) logon works through.
namespace DevExpress.Persistent.Base.Security
{
    public interface IAuthenticationStandardUser
    {
        string UserName { get; }
        bool ChangePasswordOnFirstLogon { get; set; }
        bool ComparePassword(string password);
        void SetPassword(string password);
    }
}
