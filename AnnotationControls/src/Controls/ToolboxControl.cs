/*
 * Fills a ToolStrip once a panel is assigned and keeps it in step with that panel's toolbox both
 * ways. Tool buttons, the Colour dialog and the size box write into the toolbox. The toolbox's
 * changed events check the selected tool's button, tint the Colour button and rewrite the size
 * text. Undo and Redo step the panel's history by one entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AnnotationControls.Tools;
using AnnotationControls.Utils;

namespace AnnotationControls.Controls {
    /// <summary>
    /// A strip with a button per tool, the colour and size of the panel's toolbox, and undo/redo.
    /// </summary>
    public class ToolboxControl : UserControl {
        private ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
        private ToolStripComboBox sizeBox = new ToolStripComboBox { Width = 50 };

        public ToolboxControl() {
            Controls.Add(strip);
        }

        public DoubleBufferPanel AnnotationPanel {
            set {
                AnnotationHelper helper = value.Helper;
                ToolBox box = helper.Toolbox;
                foreach (Tool tool in new Tool[] { box.ArrowTool, box.LineTool, box.PenTool, box.HighlighterTool, box.RectangleTool, box.EllipseTool, box.TextTool, box.DotTool })
                    strip.Items.Add(new ToolStripButton(tool.GetType().Name.Replace("Tool", ""), null, (s, e) => box.SelectedTool = tool) { Tag = tool });
                ToolStripButton colorButton = new ToolStripButton("Colour", null, (s, e) => {
                    using (ColorDialog dialog = new ColorDialog { Color = box.SelectedColor })
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                            box.SelectedColor = dialog.Color;
                });
                strip.Items.Add(colorButton);
                sizeBox.Items.AddRange(new object[] { 1, 2, 4, 8, 10, 12, 16, 24, 32 });
                strip.Items.Add(sizeBox);
                strip.Items.Add(new ToolStripButton("Undo", null, (s, e) => MoveInHistory(helper, -1)));
                strip.Items.Add(new ToolStripButton("Redo", null, (s, e) => MoveInHistory(helper, 1)));

                box.SelectedToolChanged += (s, e) => ShowSelectedTool(box);
                box.SelectedColorChanged += (s, e) => colorButton.BackColor = box.SelectedColor;
                box.SelectedSizeChanged += (s, e) => ShowSize(box);
                // The inner box's event: the strip item's own one can come before its text changes.
                sizeBox.ComboBox.TextChanged += (s, e) => {
                    int size;
                    // Skips text that is not a positive integer and any size equal to the current
                    // one, so ShowSize writing the text back does not set the size again.
                    if (int.TryParse(sizeBox.Text, out size) && size > 0 && size != box.SelectedSize)
                        box.SelectedSize = size;
                };
                // Initial sync, since the handlers above only react to later changes.
                ShowSelectedTool(box);
                colorButton.BackColor = box.SelectedColor;
                ShowSize(box);
                Height = strip.PreferredSize.Height;
            }
        }

        private void ShowSelectedTool(ToolBox box) {
            foreach (ToolStripItem item in strip.Items)
                if (item is ToolStripButton && item.Tag is Tool)
                    ((ToolStripButton)item).Checked = item.Tag == box.SelectedTool;
        }
        private void ShowSize(ToolBox box) {
            if (sizeBox.Text != box.SelectedSize.ToString())
                sizeBox.Text = box.SelectedSize.ToString();
        }
        /// <summary>
        /// Steps one entry back (undo) or forward (redo) in the panel's history.
        /// </summary>
        private static void MoveInHistory(AnnotationHelper helper, int step) {
            HistoryManager manager = helper.HistoryManager;
            int target = manager.Position + step;
            // Out-of-range steps do nothing: at Position 0, Undo gives -1 and returns; at Position
            // 2 it moves to history[1].
            if (target < 0 || target >= manager.history.Count) return;
            manager.MoveToItem(manager.history[target]);
            helper.InvokeItemChanged();
        }
    }
}
