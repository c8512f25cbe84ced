/*
 * Other code registers types here, and on each view activation the frame's delete action is turned
 * off when the view's object type is a registered type or derives from one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;

namespace OmegaFramework.Module.ViewControllers
{
    /// <summary>
    /// Hides the Delete action in views of the types registered here and of their subtypes.
    /// </summary>
    public class DeleteActionVC : ViewController
    {
        /// <summary>
        /// The list is static and shared by every instance, so only views activated after a
        /// registration are affected. Duplicate registrations are ignored.
        /// </summary>
        static readonly List<Type> types = new List<Type>();

        public static void RemoveDeleteFromType(Type type)
        {
            if (!types.Contains(type))
                types.Add(type);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            DeleteObjectsViewController controller = Frame.GetController<DeleteObjectsViewController>();
            if (controller != null && View.ObjectTypeInfo != null)
                controller.DeleteAction.Active[Name ?? GetType().Name] = !types.Any(t => t.IsAssignableFrom(View.ObjectTypeInfo.Type));
        }
    }
}
