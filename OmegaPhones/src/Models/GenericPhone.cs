using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaPhones.Models
{
    /// <summary>
    /// Phone numbers, owned by the object that created them.
    /// </summary>
    public class GenericPhone : BaseObject
    {
        public GenericPhone(Session session) : base(session) { }
    }
}
