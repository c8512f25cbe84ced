// Stand-in for the framework: frames and windows that hold a view and its controllers, and the
// parameters for showing a view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.ExpressApp
{
    public enum TargetWindow { Default, Current, NewWindow, NewModalWindow }
    public enum NewWindowTarget { Default, Separate, MdiChild }

    /// <summary>The kind of window a view is shown in.</summary>
    public sealed class TemplateContext
    {
        readonly string name;
        TemplateContext(string name) { this.name = name; }
        public static readonly TemplateContext Undefined = new TemplateContext("Undefined");
        public static readonly TemplateContext ApplicationWindow = new TemplateContext("ApplicationWindow");
        public static readonly TemplateContext View = new TemplateContext("View");
        public static readonly TemplateContext PopupWindow = new TemplateContext("PopupWindow");
        public static readonly TemplateContext LookupWindow = new TemplateContext("LookupWindow");
        public static readonly TemplateContext NestedFrame = new TemplateContext("NestedFrame");
        public string Name => name;
        public override string ToString() => name;
        /// <summary>A context named by the program, such as a template's name.</summary>
        public static implicit operator TemplateContext(string name) => new TemplateContext(name);
        public static bool operator ==(TemplateContext a, TemplateContext b) => a?.name == b?.name;
        public static bool operator !=(TemplateContext a, TemplateContext b) => !(a == b);
        public override bool Equals(object obj) => obj is TemplateContext c && c.name == name;
        public override int GetHashCode() => name.GetHashCode();
    }

    public class ShowViewParameters
    {
        public ShowViewParameters() { }
        public ShowViewParameters(View view) { CreatedView = view; }
        public View CreatedView { get; set; }
        public TargetWindow TargetWindow { get; set; }
        public NewWindowTarget NewWindowTarget { get; set; }
        /// <summary>
        /// In this stub TemplateContext is a class, so an unset Context is null. In the framework
        /// TemplateContext is a struct, so an unset context there is a value, never null.
        /// </summary>
        public TemplateContext Context { get; set; }
        public List<Controller> Controllers { get; } = new List<Controller>();
        public bool CreateAllControllers { get; set; } = true;
    }

    public class ShowViewSource
    {
        public ShowViewSource(Frame sourceFrame, Actions.ActionBase sourceAction) { SourceFrame = sourceFrame; SourceAction = sourceAction; }
        public Frame SourceFrame { get; }
        public Actions.ActionBase SourceAction { get; }
    }

    public class Frame : IDisposable
    {
        readonly List<Controller> controllers = new List<Controller>();
        object template;

        public Frame(XafApplication application, TemplateContext context, IEnumerable<Controller> controllers)
        {
            Application = application;
            Context = context;
            foreach (var controller in controllers) RegisterController(controller);
        }

        public XafApplication Application { get; }
        public TemplateContext Context { get; }
        public View View { get; private set; }
        public IEnumerable<Controller> Controllers => controllers;
        public event EventHandler TemplateChanged;
        public event EventHandler ViewChanged;
        public event EventHandler Disposed;

        public object Template
        {
            get => template;
            set { template = value; TemplateChanged?.Invoke(this, EventArgs.Empty); }
        }

        public void RegisterController(Controller controller)
        {
            if (controllers.Contains(controller)) return;
            controllers.Add(controller);
            controller.SetFrame(this);
        }

        public T GetController<T>() where T : Controller => controllers.OfType<T>().FirstOrDefault();
        public Controller GetController(Type type) => controllers.FirstOrDefault(type.IsInstanceOfType);

        public IEnumerable<Actions.ActionBase> Actions => controllers.Where(c => c.IsActivated).SelectMany(c => c.Actions);

        /// <summary>Puts a view into the frame and activates the controllers that target it; an old view is closed first (false when it refuses).</summary>
        public virtual bool SetView(View view)
        {
            if (View != null)
            {
                if (View != view && !View.IsDisposed && !View.Close()) return false;
                foreach (var c in controllers.OfType<ViewController>()) c.Deactivate();
                View.ControlsCreated -= ViewControlsCreated;
            }
            View = view;
            ViewChanged?.Invoke(this, EventArgs.Empty);
            ActivateControllers();
            return true;
        }

        internal void ActivateControllers()
        {
            foreach (var c in controllers) c.Activate();
            foreach (var c in controllers) c.ViewControllersActivated();
            if (View != null)
            {
                View.ControlsCreated += ViewControlsCreated;
                if (View.IsControlCreated) ViewControlsCreated(View, EventArgs.Empty);
            }
        }

        void ViewControlsCreated(object sender, EventArgs e)
        {
            foreach (var c in controllers.OfType<ViewController>()) c.ViewControlsCreated();
        }

        public virtual void Dispose()
        {
            foreach (var c in controllers) c.Deactivate();
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The frame of a view shown inside another view's item (a detail view's collection member).</summary>
    public class NestedFrame : Frame
    {
        public NestedFrame(XafApplication application, TemplateContext context, Editors.ViewItem viewItem, IEnumerable<Controller> controllers)
            : base(application, context, controllers) { ViewItem = viewItem; }

        public Editors.ViewItem ViewItem { get; }
    }

    public class Window : Frame
    {
        public Window(XafApplication application, TemplateContext context, IEnumerable<Controller> controllers, bool isMain)
            : base(application, context, controllers) { IsMain = isMain; }

        public bool IsMain { get; }
        public event EventHandler Closed;

        /// <summary>Closes the window: its view and its frame.</summary>
        public void Close()
        {
            // This stub ignores the view's Close result, so the frame is always disposed and
            // Closed is always raised. In the framework a view that refuses to close keeps its
            // window open.
            View?.Close();
            Dispose();
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
