using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AnnotationControls.AnnotationItems;
using AnnotationControls.Utils;

namespace AnnotationControls.Tools {
    /// <summary>
    /// The pointer: selects the item under the mouse and drags it; a double click on a text note
    /// opens it in the text tool's editor.
    /// </summary>
    public class ArrowTool : Tool {
        private AnnotationItem dragged;
        private Point start, last;

        public override void MouseDown(MouseEventArgs e, AnnotationHelper helper) {
            // Later items are drawn on top, so they are hit first.
            AnnotationItem hit = helper.AnnotationItemList.LastOrDefault(i => i.GetSelectionBounds(helper.aPanel).Contains(e.Location));
            helper.SelectedAnnotationItem = hit;
            helper.InvalidateControl();
            if (hit is TextAnnotationItem && e.Clicks == 2) {
                helper.Toolbox.SelectedTool = helper.Toolbox.TextTool;
                helper.Toolbox.TextTool.Edit((TextAnnotationItem)hit, helper);
                return;
            }
            dragged = hit;
            start = last = helper.PositionManager.GetPointOnImage(e.Location);
        }
        public override void MouseMove(MouseEventArgs e, AnnotationHelper helper) {
            if (dragged == null) return;
            Point p = helper.PositionManager.GetPointOnImage(e.Location);
            dragged.Move(p.X - last.X, p.Y - last.Y);
            last = p;
            helper.InvalidateControl();
        }
        public override void MouseUp(MouseEventArgs e, AnnotationHelper helper) {
            if (dragged != null && last != start) {
                HistoryItem moved = new HistoryItem();
                moved.Move(dragged, start, last);
                helper.HistoryManager.AddHistoryItem(moved);
                helper.InvokeItemChanged();
            }
            dragged = null;
        }
    }
}
