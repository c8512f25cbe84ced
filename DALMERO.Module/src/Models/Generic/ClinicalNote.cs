/*
 * Persistent note attached to a GenericPerson, stamped on creation with the current local time and
 * the Staff record for the signed-in user. Subject is its display text and Note holds unbounded
 * body text.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Staffing;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Subject")]
    public class ClinicalNote : BaseObject
    {
        public ClinicalNote(Session session) : base(session) { }

        /// <summary>
        /// XPO calls this only for newly created objects, not ones loaded from storage, so stored
        /// DateCreated and CreatedBy survive reloads.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            DateCreated = DateTime.Now;
            // Looks up the Staff whose key equals the security user id, so staff records and
            // security users must share keys for CreatedBy to be filled.
            CreatedBy = Session.GetObjectByKey<Staff>(MilaRix.AppHelper.Application.Security.UserId);
        }

        public DateTime DateCreated
        {
            get { return GetPropertyValue<DateTime>("DateCreated"); }
            set { SetPropertyValue<DateTime>("DateCreated", value); }
        }

        public Staff CreatedBy
        {
            get { return GetPropertyValue<Staff>("CreatedBy"); }
            set { SetPropertyValue<Staff>("CreatedBy", value); }
        }

        public string Subject
        {
            get { return GetPropertyValue<string>("Subject"); }
            set { SetPropertyValue<string>("Subject", value); }
        }

        /// <summary>
        /// Unlimited size maps Note to an unbounded text column instead of the default fixed-length
        /// string column.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get { return GetPropertyValue<string>("Note"); }
            set { SetPropertyValue<string>("Note", value); }
        }

        [Association("GenericPerson-ClinicalNote")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}
