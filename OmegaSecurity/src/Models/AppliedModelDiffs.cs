using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Security.Strategy;

namespace OmegaSecurity.Models
{
    /// <summary>
    /// Not persisted; names the user whose model is copied and the users it is copied to.
    /// </summary>
    [NonPersistent]
    public class AppliedModelDiffs : BaseObject
    {
        private SecuritySystemUser _UseModelFrom;
        private XPCollection<OmegaUserAppliedModelDiffs> _Users;

        public AppliedModelDiffs(Session session)
            : base(session)
        {
        }

        public SecuritySystemUser UseModelFrom
        {
            get { return _UseModelFrom; }
            set { SetPropertyValue("UseModelFrom", ref _UseModelFrom, value); }
        }

        public XPCollection<OmegaUserAppliedModelDiffs> Users
        {
            get
            {
                if (_Users == null)
                {
                    _Users = new XPCollection<OmegaUserAppliedModelDiffs>(Session, false);
                }
                return _Users;
            }
        }

        /// <summary>
        /// A user already in the list is not added twice.
        /// </summary>
        public void AddUser(SecuritySystemUser user)
        {
            foreach (OmegaUserAppliedModelDiffs item in Users)
            {
                if (item.User == user)
                {
                    return;
                }
            }
            Users.Add(new OmegaUserAppliedModelDiffs(Session) { User = user, Distribute = true });
        }
    }
}
