using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace DorriTia.Utils
{
    /// <summary>
    /// A result of checking an import, exported by DorriTiaModule; kept in its plainest form.
    /// </summary>
    public class ImportValidationResult : BaseObject
    {
        public ImportValidationResult(Session session) : base(session) { }
    }

    /// <summary>
    /// A set of import check results, exported by DorriTiaModule; kept in its plainest form.
    /// </summary>
    public class ImportValidationResultSet : BaseObject
    {
        public ImportValidationResultSet(Session session) : base(session) { }
    }
}
