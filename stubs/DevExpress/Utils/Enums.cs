// Stand-in for the framework: small enums of its utility namespace; only the members the program uses.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum HorzAlignment { Default, Near }
    public enum Locations { Default, Left, Top, Right, Bottom }
}
