/*
 * Stores one integer Number through XPO's property store; as an int, Number can never be null.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    /// <summary>
    /// The person's identification number.
    /// </summary>
    public class PersonID : BaseObject
    {
        public PersonID(Session session) : base(session) { }

        public int Number
        {
            get { return GetPropertyValue<int>("Number"); }
            set { SetPropertyValue<int>("Number", value); }
        }
    }
}
