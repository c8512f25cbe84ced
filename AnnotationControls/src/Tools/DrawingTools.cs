/*
 * Binds each drawing tool to the item type it creates. DrawingTool does all the mouse work, and
 * only the highlighter and dot tools change the default size, to 12 and 8 instead of 2.
 */
using System;
using AnnotationControls.AnnotationItems;

namespace AnnotationControls.Tools {
    public class LineTool : DrawingTool<LineAnnotationItem> { }

    public class PenTool : DrawingTool<PenAnnotationItem> { }

    public class HighlighterTool : DrawingTool<HighlighterAnnotationItem> {
        public HighlighterTool() {
            DefaultSize = 12;
        }
    }

    public class RectangleTool : DrawingTool<RectangleAnnotationItem> { }

    public class EllipseTool : DrawingTool<EllipseAnnotationItem> { }

    public class DotTool : DrawingTool<DotAnnotationItem> {
        public DotTool() {
            DefaultSize = 8;
        }
    }
}
