/*
 * Three states of a report's favourite mark; NotSet is the default zero value.
 */
namespace MilaRix.Enumerations
{
    public enum ReportFavorite
    {
        NotSet,
        Favorite,
        NotFavorite
    }
}
