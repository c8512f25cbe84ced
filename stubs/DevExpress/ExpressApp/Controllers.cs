// Stand-in for the framework: controllers, activated by their targets in the frame they belong to.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp
{
    public enum ViewType { Any, ListView, DetailView, DashboardView }
    public enum Nesting { Any, Root, Nested }
    public enum WindowType { Any, Main, Child }

    public class ActionList : List<ActionBase>
    {
        readonly Controller owner;
        internal ActionList(Controller owner) { this.owner = owner; }
        public new void Add(ActionBase action) { if (!Contains(action)) { base.Add(action); action.Controller = owner; } }
        public ActionBase this[string id] => this.FirstOrDefault(a => a.Id == id);
    }

    public class Controller : Component
    {
        public Controller() { Actions = new ActionList(this); Name = GetType().FullName; }

        public string Name { get; set; }
        public BoolList Active { get; } = new BoolList();
        public ActionList Actions { get; }
        public Frame Frame { get; private set; }
        public XafApplication Application { get; internal set; }
        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler FrameAssigned;

        protected void RegisterActions(IContainer container)
        {
            if (container == null) return;
            foreach (var action in container.Components.OfType<ActionBase>()) Actions.Add(action);
        }

        protected void RegisterActions(params ActionBase[] actions) { foreach (var action in actions) Actions.Add(action); }

        internal void SetFrame(Frame frame)
        {
            Frame = frame;
            Application = frame.Application;
            OnFrameAssigned();
            FrameAssigned?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnFrameAssigned() { }
        protected virtual void OnActivated() { }
        protected virtual void OnDeactivated() { }
        protected virtual void OnViewControllersActivated() { }
        protected internal virtual bool FitsTargets() => true;

        internal bool IsActivated { get; private set; }

        internal void Activate()
        {
            // Active is checked only at the moment Activate runs. Clearing a key in Active later
            // does not deactivate the controller in this stub, so its actions stay in
            // Frame.Actions; in the framework a change to Active deactivates the controller at
            // once.
            if (IsActivated || !Active || !FitsTargets()) return;
            IsActivated = true;
            OnActivated();
            Activated?.Invoke(this, EventArgs.Empty);
        }

        internal void Deactivate()
        {
            if (!IsActivated) return;
            IsActivated = false;
            OnDeactivated();
            Deactivated?.Invoke(this, EventArgs.Empty);
        }

        internal void ViewControllersActivated() { if (IsActivated) OnViewControllersActivated(); }
    }

    public class WindowController : Controller
    {
        public WindowType TargetWindowType { get; set; }
        public Window Window => Frame as Window;

        protected internal override bool FitsTargets() =>
            TargetWindowType == WindowType.Any || (Window != null && (TargetWindowType == WindowType.Main) == Window.IsMain);
    }

    public class ViewController : Controller
    {
        public Type TargetObjectType { get; set; }
        public ViewType TargetViewType { get; set; }
        public Nesting TargetViewNesting { get; set; }
        public string TargetViewId { get; set; }
        public Type TypeOfView { get; set; }
        public View View => Frame?.View;
        public IObjectSpace ObjectSpace => View?.ObjectSpace;

        protected virtual void OnViewControlsCreated() { }
        internal void ViewControlsCreated() { if (IsActivated) OnViewControlsCreated(); }

        protected internal override bool FitsTargets()
        {
            var view = View;
            if (view == null) return false;
            if (TypeOfView != null && !TypeOfView.IsInstanceOfType(view)) return false;
            if (TargetViewType == ViewType.ListView && !(view is ListView) || TargetViewType == ViewType.DetailView && !(view is DetailView)
                || TargetViewType == ViewType.DashboardView && !(view is DashboardView)) return false;
            if (TargetViewNesting == Nesting.Root && !view.IsRoot || TargetViewNesting == Nesting.Nested && view.IsRoot) return false;
            if (!string.IsNullOrEmpty(TargetViewId) && !TargetViewId.Split(';').Select(s => s.Trim()).Contains(view.Id)) return false;
            return TargetObjectType == null || (view.ObjectTypeInfo != null && TargetObjectType.IsAssignableFrom(view.ObjectTypeInfo.Type));
        }
    }

    public class ViewController<ViewT> : ViewController where ViewT : View
    {
        public ViewController() { TypeOfView = typeof(ViewT); }
        public new ViewT View => (ViewT)base.View;
    }
}
