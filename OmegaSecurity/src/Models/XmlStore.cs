/*
 * Holds one block of model-difference XML for an XmlUser and an aspect; OmegaUser.OnSaved looks a
 * store up by User and Aspect to copy a template user's differences.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;

namespace OmegaSecurity.Models
{
    [Browsable(false)]
    public class XmlStore : BaseObject
    {
        public XmlStore(Session session) : base(session) { }

        [Association("XmlUser-Aspects")]
        public XmlUser User
        {
            get
            {
                return GetPropertyValue<XmlUser>("User");
            }
            set
            {
                SetPropertyValue<XmlUser>("User", value);
            }
        }

        public String Aspect
        {
            get
            {
                return GetPropertyValue<String>("Aspect");
            }
            set
            {
                SetPropertyValue<String>("Aspect", value);
            }
        }
        /// <summary>
        /// Unlimited size, since model XML can be long.
        /// </summary>
        [Size(-1)]
        public String XmlData
        {
            get
            {
                return GetPropertyValue<String>("XmlData");
            }
            set
            {
                SetPropertyValue<String>("XmlData", value);
            }
        }
    }
}
