/*
 * Callback signature for showing notice text, marked as an error or not.
 */
namespace OmegaConfigurationServerUtils.Controls
{
    internal delegate void ShowNoticeDelegate(string text, bool error);
}
