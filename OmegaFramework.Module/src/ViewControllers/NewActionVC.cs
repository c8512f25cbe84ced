using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;

namespace OmegaFramework.Module.ViewControllers
{
    /// <summary>
    /// Takes the types registered here out of the New action's items.
    /// </summary>
    public class NewActionVC : ViewController
    {
        static readonly List<Type> types = new List<Type>();

        public static void RemoveTypeFromNewAction(Type type)
        {
            if (!types.Contains(type))
                types.Add(type);
        }

        /// <summary>
        /// Runs once every controller of the view is active, so the New action's items are there.
        /// </summary>
        protected override void OnViewControllersActivated()
        {
            base.OnViewControllersActivated();
            NewObjectViewController controller = Frame.GetController<NewObjectViewController>();
            if (controller == null)
                return;
            foreach (ChoiceActionItem item in controller.NewObjectAction.Items.Where(i => types.Contains(i.Data as Type)).ToList())
                controller.NewObjectAction.Items.Remove(item);
        }
    }
}
