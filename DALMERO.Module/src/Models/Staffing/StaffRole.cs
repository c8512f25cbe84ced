/*
 * Gives staff roles their own persistent class, adding no members to OmegaRole.
 */
using DevExpress.Xpo;
using OmegaSecurity.Models;

namespace DALMERO.Module.Models.Staffing
{
    public class StaffRole : OmegaRole
    {
        public StaffRole(Session session) : base(session) { }
    }
}
