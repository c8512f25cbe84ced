/*
 * Persistent lookup value holding only a Name, which DefaultProperty marks as the caption used
 * when the object is displayed.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    [DefaultProperty("Name")]
    public class ArrestProcess : BaseObject
    {
        public ArrestProcess(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}
