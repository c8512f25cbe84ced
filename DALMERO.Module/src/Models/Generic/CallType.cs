/*
 * Call type lookup carrying a Name, a notes template and a many-to-many set of Funder records held
 * through FunderCallType link objects.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class CallType : BaseObject
    {
        public CallType(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Text appended to a call's notes when the call takes this type.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string CallNotesTemplate
        {
            get { return GetPropertyValue<string>("CallNotesTemplate"); }
            set { SetPropertyValue<string>("CallNotesTemplate", value); }
        }

        /// <summary>
        /// Exposes the Funder at the far end of each FunderCallType link in FunderLinks as a plain
        /// list, so callers work with funders rather than link objects.
        /// </summary>
        [ManyToManyAlias("FunderLinks", "Funder")]
        public XPManyToManyAliasList<Funder> Funder
        {
            get { return (XPManyToManyAliasList<Funder>)GetList<Funder>("Funder"); }
        }

        /// <summary>
        /// Collection end of "FunderCallType-CallType"; kept protected so the link objects are
        /// reached only through the Funder alias list.
        /// </summary>
        [Association("FunderCallType-CallType", typeof(FunderCallType))]
        protected IList<FunderCallType> FunderLinks { get { return GetList<FunderCallType>("FunderLinks"); } }
    }
}
