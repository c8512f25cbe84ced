namespace MilaRix.Interfaces
{
    /// <summary>
    /// Marks the report classes.
    /// </summary>
    public interface IReporting
    {
    }
}
