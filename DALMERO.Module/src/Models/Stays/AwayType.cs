/*
 * Stores a named lookup value with no other data. DefaultProperty makes Name the text XAF shows
 * for the record in lists and reference editors.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Stays
{
    [DefaultProperty("Name")]
    public class AwayType : BaseObject
    {
        public AwayType(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}
