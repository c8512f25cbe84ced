/*
 * Holds the current tool, color and size for the annotation panel and raises an event when each
 * one changes. Size is remembered per tool. The first selection of a tool seeds its size from
 * DefaultSize, and later size changes made with no annotation item selected update that memory, so
 * switching tools restores each tool's last size.
 */
using System;
using System.Collections.Generic;
using Utils = AnnotationControls.Utils;
using System.Drawing;
using System.Windows.Forms;
using AnnotationControls.Utils;

namespace AnnotationControls.Tools {
    public class ToolBox {

        public event EventHandler SelectedToolChanged;
        public event EventHandler SelectedColorChanged;
        public event EventHandler SelectedSizeChanged;

        public Color SelectedColor {
            get {
                return selectedColor;
            }
            set {
                selectedColor = value;
                if (SelectedColorChanged != null)
                    SelectedColorChanged(this, EventArgs.Empty);
            }
        }
        public int SelectedSize {
            get {
                return selectedSize;
            }
            set {
                selectedSize = value;
                // While an item is selected, AnnotationHelper copies the item's size in here, and
                // that size must not overwrite the tool's remembered size.
                if (selectedTool != null && aHelper.SelectedAnnotationItem == null)
                    recentToolSizes[selectedTool] = value;
                if (SelectedSizeChanged != null)
                    SelectedSizeChanged(this, EventArgs.Empty);
            }
        }

        private AnnotationHelper aHelper = null;
        private Dictionary<Tool, int> recentToolSizes = new Dictionary<Tool, int>();

        public ArrowTool ArrowTool = new ArrowTool();
        public LineTool LineTool = new LineTool();
        public PenTool PenTool = new PenTool();
        public HighlighterTool HighlighterTool = new HighlighterTool();
        public RectangleTool RectangleTool = new RectangleTool();
        public EllipseTool EllipseTool = new EllipseTool();
        public TextTool TextTool = new TextTool();
        public DotTool DotTool = new DotTool();

        private Color selectedColor = Color.Red;
        private int selectedSize = 1;
        private Tool selectedTool = null;

        public Tool SelectedTool {
            get {
                return selectedTool;
            }
            set {
                selectedTool = value;
                if (selectedTool != null && !recentToolSizes.ContainsKey(value))
                    recentToolSizes.Add(selectedTool, selectedTool.DefaultSize);
                // With an item selected, the toolbox keeps the item's size instead of the tool's.
                if (value != null && aHelper.SelectedAnnotationItem == null)
                    SelectedSize = recentToolSizes[selectedTool];
                if (SelectedToolChanged != null)
                    SelectedToolChanged(this, EventArgs.Empty);
            }
        }

        public ToolBox(AnnotationHelper helper) {
            aHelper = helper;
            // aHelper must be assigned before this, because the SelectedTool and SelectedSize
            // setters read its selection.
            SelectedTool = ArrowTool;
        }
    }
}
