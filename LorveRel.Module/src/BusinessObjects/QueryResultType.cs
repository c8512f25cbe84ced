namespace LorveRel.Module.BusinessObjects
{
    /// <summary>
    /// How a result's value is computed: the number of rows (or groups), or its expression.
    /// </summary>
    public enum QueryResultType
    {
        Count = 0,
        Expression = 1
    }

    /// <summary>
    /// The kind of value a result gives, offered to the spreadsheet designer.
    /// </summary>
    public enum QueryResultValueType
    {
        Number,
        Date,
        Text
    }
}
