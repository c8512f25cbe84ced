/*
 * Mouse handlers that a panel calls on its selected tool. The base class does nothing, while
 * DrawingTool creates an item on press, extends it on each move and ends it on release. The item
 * in progress lives in a field between these calls, so moves and a release have an effect only
 * after a press.
 */
using System;
using System.Windows.Forms;
using AnnotationControls.AnnotationItems;
using AnnotationControls.Utils;

namespace AnnotationControls.Tools {
    /// <summary>
    /// Receives the panel's mouse input while it is the toolbox's selected tool.
    /// </summary>
    public abstract class Tool {
        public int DefaultSize { get; protected set; } = 2;

        public virtual void MouseDown(MouseEventArgs e, AnnotationHelper helper) { }
        public virtual void MouseMove(MouseEventArgs e, AnnotationHelper helper) { }
        public virtual void MouseUp(MouseEventArgs e, AnnotationHelper helper) { }
    }

    /// <summary>
    /// Pressing the mouse starts a new T at that point (recorded as created), dragging extends it.
    /// </summary>
    public abstract class DrawingTool<T> : Tool where T : AnnotationItem, new() {
        /// <summary>
        /// Non-null only between MouseDown and MouseUp.
        /// </summary>
        private T item;

        public override void MouseDown(MouseEventArgs e, AnnotationHelper helper) {
            // Clearing the selection means later colour or size picks no longer go to a previously
            // selected item.
            helper.SelectedAnnotationItem = null;
            item = helper.ItemFactory.CreateAnnotationItem<T>();
            // Mapped from control to image coordinates so the point stays put at any zoom.
            item.Points.Add(helper.PositionManager.GetPointOnImage(e.Location));
            helper.AddAnnotationItem(item);
            HistoryItem created = new HistoryItem();
            created.Create(item);
            // One creation entry per item, made at the press; moves add none.
            helper.HistoryManager.AddHistoryItem(created);
            helper.InvalidateControl();
        }
        public override void MouseMove(MouseEventArgs e, AnnotationHelper helper) {
            if (item == null) return;
            item.DrawTo(helper.PositionManager.GetPointOnImage(e.Location));
            helper.InvalidateControl();
        }
        public override void MouseUp(MouseEventArgs e, AnnotationHelper helper) {
            if (item == null) return;
            item = null;
            helper.InvokeItemChanged();
        }
    }
}
