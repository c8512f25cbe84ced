/*
 * Persistent lookup in a numbered series of identical Name-only classes; each number is its own
 * type, so its value list stays separate.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class AdditionalFieldsLookup22 : BaseObject
    {
        public AdditionalFieldsLookup22(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}
