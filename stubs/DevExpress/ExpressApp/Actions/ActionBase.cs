// Stand-in for the framework: actions that controllers expose and that run their handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Actions
{
    public enum SelectionDependencyType { Independent, RequireSingleObject, RequireMultipleObjects }
    public enum TargetObjectsCriteriaMode { TrueAtLeastForOne, TrueForAll }
    public enum ActionMeaning { Unknown, Accept, Cancel }
    public enum SingleChoiceActionItemType { ItemIsMode, ItemIsOperation }
    public enum EmptyItemsBehavior { None, Deactivate, Disable }

    public class ActionBaseEventArgs : EventArgs
    {
        public ActionBaseEventArgs(ActionBase action) { Action = action; ShowViewParameters = new ShowViewParameters(); }
        public ActionBase Action { get; }
        public ShowViewParameters ShowViewParameters { get; }
    }

    public abstract class ActionBase : Component
    {
        protected ActionBase() { }
        protected ActionBase(IContainer container) { container?.Add(this); }

        public string Id { get; set; }
        public string Caption { get; set; }
        public string Category { get; set; }
        public string ImageName { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public string Shortcut { get; set; }
        public string ConfirmationMessage { get; set; }
        public ActionItemPaintStyle PaintStyle { get; set; }
        public SelectionDependencyType SelectionDependencyType { get; set; }
        public string TargetObjectsCriteria { get; set; }
        public TargetObjectsCriteriaMode TargetObjectsCriteriaMode { get; set; }
        public string TargetViewId { get; set; }
        public ViewType TargetViewType { get; set; } = ViewType.Any;
        public Nesting TargetViewNesting { get; set; } = Nesting.Any;
        public Type TypeOfView { get; set; }
        public Type TargetObjectType { get; set; }
        public ActionMeaning ActionMeaning { get; set; }
        public BoolList Active { get; } = new BoolList();
        public BoolList Enabled { get; } = new BoolList();
        public Controller Controller { get; internal set; }

        public event CancelEventHandler Executing;
        public event EventHandler<ActionBaseEventArgs> Executed;
        public event EventHandler<ActionBaseEventArgs> ExecuteCompleted;
        public event EventHandler<ActionBaseEventArgs> ExecuteCanceled;

        /// <summary>
        /// The stub returns the message exactly as set. The framework fills the message's
        /// placeholders from the current object's property values.
        /// </summary>
        public string GetFormattedConfirmationMessage() => ConfirmationMessage;
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub. In the framework they hold back the
        /// action's updates until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        /// <summary>Active, enabled and allowed by the current view and selection.</summary>
        public bool Available => Active && Enabled && FitsView() && FitsSelection();

        bool FitsView()
        {
            var view = Controller?.Frame?.View;
            if (view == null) return TargetViewId == null && TypeOfView == null && TargetObjectType == null;
            if (TypeOfView != null && !TypeOfView.IsInstanceOfType(view)) return false;
            if (TargetViewType == ViewType.ListView && !(view is ListView) || TargetViewType == ViewType.DetailView && !(view is DetailView)) return false;
            if (TargetViewNesting == Nesting.Root && !view.IsRoot || TargetViewNesting == Nesting.Nested && view.IsRoot) return false;
            if (!string.IsNullOrEmpty(TargetViewId) && !TargetViewId.Split(';').Select(s => s.Trim()).Contains(view.Id)) return false;
            return TargetObjectType == null || (view.ObjectTypeInfo != null && TargetObjectType.IsAssignableFrom(view.ObjectTypeInfo.Type));
        }

        bool FitsSelection()
        {
            var view = Controller?.Frame?.View;
            var selected = view?.SelectedObjects ?? (IList)new object[0];
            if (SelectionDependencyType == SelectionDependencyType.RequireSingleObject && selected.Count != 1) return false;
            if (SelectionDependencyType == SelectionDependencyType.RequireMultipleObjects && selected.Count < 1) return false;
            if (string.IsNullOrEmpty(TargetObjectsCriteria) || selected.Count == 0) return true;
            var evaluator = new ExpressionEvaluator(CriteriaOperator.Parse(TargetObjectsCriteria));
            var fits = selected.Cast<object>().Select(evaluator.Fit);
            return TargetObjectsCriteriaMode == TargetObjectsCriteriaMode.TrueForAll ? fits.All(f => f) : fits.Any(f => f);
        }

        /// <summary>Runs the action: Executing (can cancel), the handler, Executed, the view it asks for, then ExecuteCompleted.</summary>
        protected void ExecuteCore(Func<ActionBaseEventArgs> handler)
        {
            var cancel = new CancelEventArgs();
            Executing?.Invoke(this, cancel);
            if (cancel.Cancel)
            {
                ExecuteCanceled?.Invoke(this, new ActionBaseEventArgs(this));
                return;
            }
            var args = handler();
            Executed?.Invoke(this, args);
            var application = Controller?.Application;
            if (args.ShowViewParameters.CreatedView != null && application != null)
                application.ShowViewStrategy.ShowView(args.ShowViewParameters, new ShowViewSource(Controller.Frame, this));
            ExecuteCompleted?.Invoke(this, args);
        }

        internal void RaiseExecuteCompleted(ActionBaseEventArgs args) => ExecuteCompleted?.Invoke(this, args);

        public override string ToString() => Caption ?? Id;
    }
}

namespace DevExpress.ExpressApp.Templates
{
    public enum ActionItemPaintStyle { Default, Caption, CaptionAndImage, Image }
}
