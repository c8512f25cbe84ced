/*
 * Name-captioned lookup record that also lists the CallCallReason link objects pointing at it,
 * giving a many-to-many tie to calls through those links.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class CallReason : BaseObject
    {
        public CallReason(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Collection end of "CallCallReason-CallReason"; it holds link objects rather than calls,
        /// so each entry leads on to one call.
        /// </summary>
        [Association("CallCallReason-CallReason")]
        public XPCollection<CallCallReason> Calls
        {
            get { return GetCollection<CallCallReason>("Calls"); }
        }
    }
}
