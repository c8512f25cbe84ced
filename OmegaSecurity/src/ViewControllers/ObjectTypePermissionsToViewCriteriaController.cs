/*
 * Restricts a list view to the objects the current user may read. It builds an OR of the criteria
 * of read-allowed object permissions from the user's roles and sets it as the SecurityFilter
 * criterion of the view's collection source.
 */
using System;
using DevExpress.ExpressApp;
using System.Linq;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Data.Filtering;
using MilaRix;

namespace OmegaSecurity.ViewControllers
{
    public partial class ObjectTypePermissionsToViewCriteriaController : ViewController<ListView>
    {
        public ObjectTypePermissionsToViewCriteriaController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            GroupOperator op = new GroupOperator(GroupOperatorType.Or);

            // Keeps type permissions whose target type is the view's type or a subtype of it; each
            // role must be a SecuritySystemRole, because a null from the cast would fail inside
            // SelectMany.
            var permissions = ((SecuritySystem.CurrentUser as ISecurityUserWithRoles).Roles as System.Collections.Generic.IEnumerable<ISecurityRole>).SelectMany(x=>(x as SecuritySystemRole).TypePermissions).Where(y=>View.ObjectTypeInfo.Type.IsAssignableFrom(y.TargetType)).SelectMany(z=>z.ObjectPermissions).Where(y=>y.AllowRead);
            
            foreach (SecuritySystemObjectPermissionsObject permission in permissions)
            {
                // A permission with empty criteria allows all objects, so no filter is applied.
                if(string.IsNullOrEmpty(permission.Criteria))
                {
                    op.Operands.Clear();
                    break;
                }
                op.Operands.Add(CriteriaOperator.Parse(permission.Criteria));
            }
            // With no operands, either because a permission had empty criteria or no read
            // permission was found, the filter is removed. Otherwise two permissions such as
            // [Active] = True and [Owner] = 'x' are combined as ([Active] = True Or [Owner] =
            // 'x').
            if (op.Operands.Count == 0)
            {
                View.CollectionSource.Criteria.Remove("SecurityFilter");
            }
            else 
            {

                View.CollectionSource.Criteria["SecurityFilter"] = op;
            } 
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
