/*
 * Canvas that paints the image and its annotations through a shared AnnotationHelper, which holds
 * the image, items, toolbox, history and coordinate mapping. Painting shifts and scales the
 * Graphics by the PositionManager, draws the image and items in image coordinates, then restores
 * and frames the selection in control pixels. Mouse input goes straight to the toolbox's selected
 * tool. Colour or size changes in the toolbox are applied to the selected item as an undoable
 * history entry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AnnotationControls.AnnotationItems;
using AnnotationControls.Tools;
using AnnotationControls.Utils;

namespace AnnotationControls {
    /// <summary>
    /// The canvas: shows the image scaled to fit with the annotations over it and hands mouse input
    /// to the toolbox's selected tool.
    /// </summary>
    public class DoubleBufferPanel : Panel {
        public event EventHandler ItemChanged;

        internal AnnotationHelper Helper { get; private set; }

        public DoubleBufferPanel() {
            DoubleBuffered = true;
            Helper = new AnnotationHelper(this);
            // Gives the fit mapping its starting size; OnResize keeps it current afterwards.
            Helper.PositionManager.ViewSize = ClientSize;
            // Re-raises the helper's event with the panel as sender.
            Helper.ItemChanged += (s, e) => ItemChanged?.Invoke(this, e);
            // A colour or size picked while an item is selected goes to that item. Selecting an
            // item copies its own values into the toolbox, which then changes nothing here.
            Helper.Toolbox.SelectedColorChanged += (s, e) => ChangeSelectedItem(true);
            Helper.Toolbox.SelectedSizeChanged += (s, e) => ChangeSelectedItem(false);
        }

        public string SaveData() {
            return Helper.SaveAnnotation();
        }
        public void LoadData(string data) {
            Helper.LoadAnnotation(data);
            Invalidate();
        }
        public void SetImage(Image image) {
            Helper.DrawingImage = image;
            Invalidate();
        }

        /// <summary>
        /// When color is true this applies the toolbox colour, otherwise the toolbox size; the
        /// other value is carried over unchanged.
        /// </summary>
        private void ChangeSelectedItem(bool color) {
            AnnotationItem item = Helper.SelectedAnnotationItem;
            ToolBox box = Helper.Toolbox;
            // Colours are compared by ARGB because Color equality also compares names; equal
            // values, as after a selection copied them into the toolbox, mean there is nothing to
            // record.
            if (item == null || (color ? item.AnnotationColor.ToArgb() == box.SelectedColor.ToArgb() : item.AnnotationSize == box.SelectedSize))
                return;
            Color newColor = color ? box.SelectedColor : item.AnnotationColor;
            int newSize = color ? item.AnnotationSize : box.SelectedSize;
            HistoryItem change = new HistoryItem();
            // The old values are read before the assignments below, so the entry holds what undo
            // returns to.
            change.Change(item, item.AnnotationColor, newColor, item.AnnotationSize, newSize);
            Helper.HistoryManager.AddHistoryItem(change);
            item.AnnotationColor = newColor;
            item.AnnotationSize = newSize;
            Invalidate();
            Helper.InvokeItemChanged();
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            Helper.PositionManager.ViewSize = ClientSize;
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            PositionManager positions = Helper.PositionManager;
            // Saved so the transform can be dropped before the selection frame is drawn.
            GraphicsState state = g.Save();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TranslateTransform(positions.Offset.X, positions.Offset.Y);
            g.ScaleTransform(positions.Scale, positions.Scale);
            Rectangle imageArea = new Rectangle(Point.Empty, positions.ImageSize);
            if (Helper.DrawingImage != null)
                g.DrawImage(Helper.DrawingImage, imageArea);
            else
                g.FillRectangle(Brushes.White, imageArea);
            // List order is drawing order, so later items cover earlier ones.
            foreach (AnnotationItem item in Helper.AnnotationItemList)
                item.Render(g, Helper);
            g.Restore(state);
            // Drawn untransformed with a default one-pixel pen, so the dashed frame stays thin at
            // any scale.
            if (Helper.SelectedAnnotationItem != null)
                using (Pen frame = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
                    g.DrawRectangle(frame, Helper.SelectedAnnotationItem.GetSelectionBounds(this));
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // With no tool selected, mouse input is ignored.
            Helper.Toolbox.SelectedTool?.MouseDown(e, Helper);
        }
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            Helper.Toolbox.SelectedTool?.MouseMove(e, Helper);
        }
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            Helper.Toolbox.SelectedTool?.MouseUp(e, Helper);
        }
    }
}
