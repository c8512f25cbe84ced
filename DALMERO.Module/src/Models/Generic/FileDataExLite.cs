/*
 * Persistent class that adds no fields of its own to what BaseObject already provides.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    public class FileDataExLite : BaseObject
    {
        public FileDataExLite(Session session) : base(session) { }
    }
}
