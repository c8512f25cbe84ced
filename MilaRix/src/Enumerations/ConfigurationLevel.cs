namespace MilaRix.Enumerations
{
    /// <summary>
    /// Settings layers, lowest first; ConfigManager walks them down from User by their integer
    /// values, so they stay consecutive from Default = 0.
    /// </summary>
    public enum ConfigurationLevel
    {
        Default = 0,
        Global = 1,
        Computer = 2,
        User = 3
    }
}
