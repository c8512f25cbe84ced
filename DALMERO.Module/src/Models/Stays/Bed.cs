/*
 * A persistent record holding only a Name. Through DefaultProperty, that Name is what XAF displays
 * when a Bed is listed or chosen.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Stays
{
    [DefaultProperty("Name")]
    public class Bed : BaseObject
    {
        public Bed(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}
