using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Security.Strategy;

namespace OmegaSecurity.Models
{
    /// <summary>
    /// Not persisted; holds a user and a distribute choice for as long as the object lives.
    /// </summary>
    [NonPersistent]
    public class OmegaUserAppliedModelDiffs : BaseObject
    {
        private SecuritySystemUser _User;
        private bool _Distribute;
        /// <summary>
        /// Initializes a new instance of the OmegaUserAppliedModelDiffs class.
        /// </summary>
        /// <param name="session">An object implementing the Session interface, which represents an isolated layer in which object changes are tracked.</param>
        public OmegaUserAppliedModelDiffs(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Field-backed, so changes raise notifications for the bound view.
        /// </summary>
        public SecuritySystemUser User {
            get
            {
                return _User;
            }
            set
            {
                SetPropertyValue("User", ref _User, value);
            }
        }

        /// <summary>
        /// Plain flag with no logic in this class.
        /// </summary>
        public bool Distribute {
            get
            {
                return _Distribute;
            }
            set
            {
                SetPropertyValue("Distribute", ref _Distribute, value);
            }
        }
    }
}
