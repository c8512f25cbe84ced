using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaAddresses.Models
{
    /// <summary>
    /// A postal address, owned by the object that created it.
    /// </summary>
    public class GenericAddress : BaseObject
    {
        public GenericAddress(Session session) : base(session) { }

        public string ZipCode
        {
            get { return GetPropertyValue<string>("ZipCode"); }
            set { SetPropertyValue<string>("ZipCode", value); }
        }
    }
}
