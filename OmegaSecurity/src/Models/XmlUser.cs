/*
 * Links a security user, by its Oid in UserId, to that user's XmlStore records, one per aspect;
 * being Aggregated, the stores are deleted with the link.
 */
using System;
using System.ComponentModel;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp;

namespace OmegaSecurity.Models
{
    [Browsable(false)]
    public class XmlUser : BaseObject
    {
        public XmlUser(Session session) : base(session) { }

        /// <summary>
        /// A Guid value, not an object reference, so lookups match it against the user's Oid.
        /// </summary>
        public Guid? UserId
        {
            get
            {
                return GetPropertyValue<Guid?>("UserId");
            }
            set
            {
                SetPropertyValue<Guid?>("UserId", value);
            }
        }
        [Association("XmlUser-Aspects"), Aggregated]
        public XPCollection<XmlStore> Aspects
        {
            get
            {
                return GetCollection<XmlStore>("Aspects");
            }
        }
    }
}
