// Stand-in for the framework: the kinds of action the program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Actions
{
    public class SimpleActionExecuteEventArgs : ActionBaseEventArgs
    {
        public SimpleActionExecuteEventArgs(ActionBase action, object currentObject, IList selectedObjects) : base(action)
        {
            CurrentObject = currentObject; SelectedObjects = selectedObjects;
        }
        public object CurrentObject { get; }
        public IList SelectedObjects { get; }
    }

    public delegate void SimpleActionExecuteEventHandler(object sender, SimpleActionExecuteEventArgs e);

    public class SimpleAction : ActionBase
    {
        public SimpleAction() { }
        public SimpleAction(IContainer container) : base(container) { }
        public SimpleAction(Controller owner, string id, string category) { Id = id; Category = category; owner?.Actions.Add(this); }

        public event SimpleActionExecuteEventHandler Execute;

        public void DoExecute() => ExecuteCore(() =>
        {
            var view = Controller?.Frame?.View;
            var args = new SimpleActionExecuteEventArgs(this, view?.CurrentObject, view?.SelectedObjects ?? new object[0]);
            Execute?.Invoke(this, args);
            return args;
        });
    }

    public class ChoiceActionItemCollection : List<ChoiceActionItem>
    {
        readonly ChoiceActionItem owner;

        public ChoiceActionItemCollection() { }
        internal ChoiceActionItemCollection(ChoiceActionItem owner) { this.owner = owner; }

        /// <summary>Adds an item under the collection's owner (its ParentItem).</summary>
        public new void Add(ChoiceActionItem item) { item.ParentItem = owner; base.Add(item); }
        public ChoiceActionItem Find(object data) => this.FirstOrDefault(i => Equals(i.Data, data));
        public ChoiceActionItem FindItemByID(string id) => this.FirstOrDefault(i => i.Id == id);
    }

    public class ChoiceActionItem
    {
        public ChoiceActionItem() { Items = new ChoiceActionItemCollection(this); }
        public ChoiceActionItem(string caption, object data) : this() { Caption = caption; Data = data; Id = caption; }
        public ChoiceActionItem(string id, string caption, object data) : this() { Id = id; Caption = caption; Data = data; }

        public string Id { get; set; }
        public string Caption { get; set; }
        public object Data { get; set; }
        public string ImageName { get; set; }
        public string ToolTip { get; set; }
        public string Shortcut { get; set; }
        public bool BeginGroup { get; set; }
        public BoolList Enabled { get; } = new BoolList();
        public BoolList Active { get; } = new BoolList();
        public ChoiceActionItem ParentItem { get; internal set; }
        public ChoiceActionItemCollection Items { get; }
        public override string ToString() => Caption;
    }

    public class SingleChoiceActionExecuteEventArgs : SimpleActionExecuteEventArgs
    {
        public SingleChoiceActionExecuteEventArgs(ActionBase action, object currentObject, IList selectedObjects, ChoiceActionItem item)
            : base(action, currentObject, selectedObjects) { SelectedChoiceActionItem = item; }
        public ChoiceActionItem SelectedChoiceActionItem { get; }
    }

    public delegate void SingleChoiceActionExecuteEventHandler(object sender, SingleChoiceActionExecuteEventArgs e);

    public class SingleChoiceAction : ActionBase
    {
        public SingleChoiceAction() { }
        public SingleChoiceAction(IContainer container) : base(container) { }
        public SingleChoiceAction(Controller owner, string id, string category) { Id = id; Category = category; owner?.Actions.Add(this); }

        public ChoiceActionItemCollection Items { get; } = new ChoiceActionItemCollection();
        public ChoiceActionItem SelectedItem { get; set; }
        public int SelectedIndex { get => Items.IndexOf(SelectedItem); set => SelectedItem = value >= 0 && value < Items.Count ? Items[value] : null; }
        public SingleChoiceActionItemType ItemType { get; set; }
        public bool ShowItemsOnClick { get; set; }
        public EmptyItemsBehavior EmptyItemsBehavior { get; set; }
        public DefaultItemMode DefaultItemMode { get; set; }

        public event SingleChoiceActionExecuteEventHandler Execute;

        public void DoExecute(ChoiceActionItem item) => ExecuteCore(() =>
        {
            if (ItemType == SingleChoiceActionItemType.ItemIsMode) SelectedItem = item;
            var view = Controller?.Frame?.View;
            var args = new SingleChoiceActionExecuteEventArgs(this, view?.CurrentObject, view?.SelectedObjects ?? new object[0], item);
            Execute?.Invoke(this, args);
            return args;
        });
    }

    public enum DefaultItemMode { FirstActiveItem, LastExecutedItem }

    public class ParametrizedActionExecuteEventArgs : SimpleActionExecuteEventArgs
    {
        public ParametrizedActionExecuteEventArgs(ActionBase action, object currentObject, IList selectedObjects, object value)
            : base(action, currentObject, selectedObjects) { ParameterCurrentValue = value; }
        public object ParameterCurrentValue { get; }
    }

    public delegate void ParametrizedActionExecuteEventHandler(object sender, ParametrizedActionExecuteEventArgs e);

    public class ParametrizedAction : ActionBase
    {
        public ParametrizedAction(IContainer container) : base(container) { }
        public Type ValueType { get; set; } = typeof(string);
        public object Value { get; set; }
        public event ParametrizedActionExecuteEventHandler Execute;

        public void DoExecute(object value) => ExecuteCore(() =>
        {
            Value = value;
            var view = Controller?.Frame?.View;
            var args = new ParametrizedActionExecuteEventArgs(this, view?.CurrentObject, view?.SelectedObjects ?? new object[0], value);
            Execute?.Invoke(this, args);
            return args;
        });
    }

    public class CustomizePopupWindowParamsEventArgs : EventArgs
    {
        public CustomizePopupWindowParamsEventArgs(PopupWindowShowAction action, XafApplication application) { Action = action; Application = application; }
        public PopupWindowShowAction Action { get; }
        public XafApplication Application { get; }
        public View View { get; set; }
        public TemplateContext Context { get; set; } = TemplateContext.PopupWindow;
        public DialogController DialogController { get; set; } = new DialogController();
        public bool IsSizeable { get; set; }
    }

    public delegate void CustomizePopupWindowParamsEventHandler(object sender, CustomizePopupWindowParamsEventArgs e);

    public class PopupWindowShowActionExecuteEventArgs : SimpleActionExecuteEventArgs
    {
        /// <summary>
        /// In this stub CurrentObject and SelectedObjects are taken from the popup's own view, so
        /// they match PopupWindowViewCurrentObject and PopupWindowViewSelectedObjects. In the
        /// framework they belong to the view the action was run from.
        /// </summary>
        public PopupWindowShowActionExecuteEventArgs(ActionBase action, Window popupWindow)
            : base(action, popupWindow.View?.CurrentObject, popupWindow.View?.SelectedObjects ?? new object[0]) { PopupWindow = popupWindow; }
        public Window PopupWindow { get; }
        public View PopupWindowView => PopupWindow.View;
        public IList PopupWindowViewSelectedObjects => PopupWindow.View?.SelectedObjects;
        public object PopupWindowViewCurrentObject => PopupWindow.View?.CurrentObject;
    }

    public delegate void PopupWindowShowActionExecuteEventHandler(object sender, PopupWindowShowActionExecuteEventArgs e);

    /// <summary>Shows a popup window with a view; its Execute runs when the popup is accepted.</summary>
    public class PopupWindowShowAction : ActionBase
    {
        public PopupWindowShowAction() { }
        public PopupWindowShowAction(IContainer container) : base(container) { }

        public string AcceptButtonCaption { get; set; }
        public string CancelButtonCaption { get; set; }
        public event CustomizePopupWindowParamsEventHandler CustomizePopupWindowParams;
        public event PopupWindowShowActionExecuteEventHandler Execute;
        public event EventHandler Cancel;

        public void DoExecute() => ExecuteCore(() =>
        {
            var application = Controller.Application;
            var args = new CustomizePopupWindowParamsEventArgs(this, application);
            CustomizePopupWindowParams?.Invoke(this, args);
            var result = new ActionBaseEventArgs(this);
            if (args.View == null) return result;
            var dialog = args.DialogController;
            if (AcceptButtonCaption != null) dialog.AcceptAction.Caption = AcceptButtonCaption;
            if (CancelButtonCaption != null) dialog.CancelAction.Caption = CancelButtonCaption;
            dialog.Accepting += (s, e) => Execute?.Invoke(this, new PopupWindowShowActionExecuteEventArgs(this, dialog.Window));
            dialog.Cancelling += (s, e) => Cancel?.Invoke(this, EventArgs.Empty);
            var parameters = new ShowViewParameters(args.View) { TargetWindow = TargetWindow.NewModalWindow, Context = args.Context };
            parameters.Controllers.Add(dialog);
            application.ShowViewStrategy.ShowView(parameters, new ShowViewSource(Controller.Frame, this));
            return result;
        });
    }
}
