/*
 * Lets an application supply its name and product ID as plain strings.
 */
namespace OmegaConfigurationServerUtils.Interfaces
{
    public interface IOnlineConfigurationApplication
    {
        string GetAppName();
        string GetProductID();
    }
}
