/*
 * xUnit tests that drive a DoubleBufferPanel as a user would, by calling Control's protected mouse
 * and key handlers through reflection instead of through a window. They then check the items the
 * panel's Helper holds, the history it records, its XML round trip and its rendered image. Each
 * test builds its own panel from NewPanel. Because a 250x250 panel shows the 500x500 area at half
 * size, every panel point in these tests turns up doubled in the item's points: a drag from
 * (10,20) is stored from (20,40). The first test instead runs the program's own Main and inspects
 * the form it opens.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AnnotationControls;
using AnnotationControls.AnnotationItems;
using AnnotationControls.Tools;
using AnnotationControls.Utils;
using DevExpress.XtraEditors;
using Xunit;

public class AnnotationControlsTests
{
    // A 250x250 panel shows the default 500x500 drawing area at half size.
    static DoubleBufferPanel NewPanel() => new DoubleBufferPanel { Size = new Size(250, 250) };

    /// <summary>
    /// Builds a left-button MouseEventArgs and invokes OnMouseDown, OnMouseMove or OnMouseUp (what
    /// is "Down", "Move" or "Up"), so the panel's overrides run without any real mouse input.
    /// clicks becomes MouseEventArgs.Clicks, and the text test passes 2 to get a double click.
    /// </summary>
    static void Mouse(Control control, string what, int x, int y, int clicks = 1) =>
        typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0) });

    static void Drag(DoubleBufferPanel panel, Point from, Point to)
    {
        Mouse(panel, "Down", from.X, from.Y);
        // The one move at the midpoint, e.g. (35,50) for a drag from (10,20) to (60,80), is why
        // the pen item ends up with exactly three points: down, middle and end.
        Mouse(panel, "Move", (from.X + to.X) / 2, (from.Y + to.Y) / 2);
        Mouse(panel, "Move", to.X, to.Y);
        Mouse(panel, "Up", to.X, to.Y);
    }

    /// <summary>
    /// Single() fails the test unless the text tool has put exactly one TextEdit on the panel, so
    /// this may only be called while a note is open.
    /// </summary>
    static TextEdit TypeText(DoubleBufferPanel panel, string text)
    {
        TextEdit edit = panel.Controls.OfType<TextEdit>().Single();
        edit.Text = text;
        // Return is sent to the edit's first child control rather than to the TextEdit itself.
        // That inner control is where the test relies on Enter being handled to close the note.
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(edit.Controls[0], new object[] { new KeyEventArgs(Keys.Return) });
        return edit;
    }

    [Fact]
    public void ProgramShowsTheToolboxAboveTheCanvas()
    {
        // Main does not return while its form is open, so a timer polls every 100 ms from this
        // thread's message loop. It waits for the form titled Annotations to appear, copies its
        // top-level controls, and closes it so that Main can return.
        Control[] shown = null;
        using (var timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Annotations");
                if (form == null) return;
                timer.Stop();
                shown = form.Controls.Cast<Control>().ToArray();
                form.Close();
            };
            timer.Start();
            // Program is looked up by name in the panel's assembly and invoked with reflection,
            // because its Main is static and non-public.
            typeof(DoubleBufferPanel).Assembly.GetType("AnnotationControls.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }
        Assert.Equal(DockStyle.Top, shown.OfType<AnnotationControls.Controls.ToolboxControl>().Single().Dock);
        Assert.Equal(DockStyle.Fill, shown.OfType<DoubleBufferPanel>().Single().Dock);
    }

    [Fact]
    public void EachToolDrawsItsItemInImageCoordinates()
    {
        var panel = NewPanel();
        ToolBox box = panel.Helper.Toolbox;
        int changes = 0;
        panel.ItemChanged += (s, e) => changes++;
        var tools = new Tool[] { box.LineTool, box.PenTool, box.HighlighterTool, box.RectangleTool, box.EllipseTool, box.DotTool };
        foreach (Tool tool in tools)
        {
            box.SelectedTool = tool;
            Drag(panel, new Point(10, 20), new Point(60, 80));
        }
        var items = panel.Helper.AnnotationItemList;
        Assert.Equal(new[] { "Line", "Pen", "Highlighter", "Rectangle", "Ellipse", "Dot" }, items.Select(i => i.Name));
        // The line keeps only its two end points, (10,20) and (60,80) doubled to image
        // coordinates.
        Assert.Equal(new[] { new Point(20, 40), new Point(120, 160) }, items[0].Points);
        Assert.Equal(3, items[1].Points.Count);
        Assert.Equal(new[] { new Point(20, 40) }, items[5].Points);
        // These are the tools' default sizes, since no size was chosen: the highlighter starts at
        // 12, the dot at 8, and the others at 2.
        Assert.Equal(new[] { 2, 2, 12, 2, 2, 8 }, items.Select(i => i.AnnotationSize));
        // ItemChanged fired once per drag, six drags in all, and only the last creation is the
        // newest history entry.
        Assert.Equal(6, changes);
        Assert.Equal("Dot Created", panel.Helper.HistoryManager.history.Last().Name);
    }

    [Fact]
    public void TextToolPlacesTypedNoteAndDropsEmptyOne()
    {
        var panel = NewPanel();
        ToolBox box = panel.Helper.Toolbox;
        box.SelectedTool = box.TextTool;
        // (50,60) on the panel becomes the note's start point (100,120) in the image.
        Mouse(panel, "Down", 50, 60);
        TextEdit edit = TypeText(panel, "Note");
        // After Return, the TextEdit is both removed from the panel and disposed, and the new note
        // becomes the selected item with the text tool's default size of 10.
        Assert.Empty(panel.Controls.OfType<TextEdit>());
        Assert.True(edit.IsDisposed);
        var note = (TextAnnotationItem)panel.Helper.AnnotationItemList.Single();
        Assert.Equal("Note", note.Text);
        Assert.Equal(new Point(100, 120), note.StartPoint);
        Assert.Equal(10, note.AnnotationSize);
        Assert.Same(note, panel.Helper.SelectedAnnotationItem);

        // Clicking the note with the text tool selects it and hands over to the pointer.
        Point onNote = note.GetSelectionBounds(panel).Location + new Size(2, 2);
        // onNote is the note's selection bounds in panel coordinates, moved 2 pixels inward, so
        // the click lands inside the note.
        Mouse(panel, "Down", onNote.X, onNote.Y);
        Assert.Same(box.ArrowTool, box.SelectedTool);
        // A double click with the pointer opens it again; emptied, it is removed.
        Mouse(panel, "Down", onNote.X, onNote.Y, 2);
        Assert.Same(box.TextTool, box.SelectedTool);
        // Reopening the note fills the edit with its current text. Sending Return with empty text
        // then deletes the item instead of keeping an empty note.
        Assert.Equal("Note", panel.Controls.OfType<TextEdit>().Single().Text);
        TypeText(panel, "");
        Assert.Empty(panel.Helper.AnnotationItemList);
    }

    [Fact]
    public void ToolBoxRemembersSizePerToolAndSizesTheSelectedItem()
    {
        var panel = NewPanel();
        ToolBox box = panel.Helper.Toolbox;
        int sizeEvents = 0;
        box.SelectedSizeChanged += (s, e) => sizeEvents++;
        box.SelectedTool = box.PenTool;
        // Each of the four steps here changes SelectedSize and raises SelectedSizeChanged once:
        // picking the pen, setting 7, switching to the highlighter's remembered 12, and switching
        // back to 7.
        box.SelectedSize = 7;
        box.SelectedTool = box.HighlighterTool;
        Assert.Equal(12, box.SelectedSize);
        box.SelectedTool = box.PenTool;
        Assert.Equal(7, box.SelectedSize);
        Assert.Equal(4, sizeEvents);

        Drag(panel, new Point(10, 10), new Point(100, 100));
        box.SelectedTool = box.LineTool;
        box.SelectedColor = Color.Blue;
        Drag(panel, new Point(150, 10), new Point(200, 10));
        box.SelectedTool = box.ArrowTool;
        // The click at (50,50) lies on the pen's path from (10,10) through (55,55) to (100,100),
        // so it selects the pen. Selecting it loads the pen's red colour and size 7 into the
        // toolbox, even though the line tool had since been set to blue.
        Mouse(panel, "Down", 50, 50);
        Mouse(panel, "Up", 50, 50);
        var pen = panel.Helper.AnnotationItemList[0];
        Assert.Same(pen, panel.Helper.SelectedAnnotationItem);
        Assert.Equal(Color.Red, box.SelectedColor);
        Assert.Equal(7, box.SelectedSize);
        // With an item selected, setting the size resizes that item and records a "Pen Changed
        // Size" history entry.
        box.SelectedSize = 3;
        Assert.Equal(3, pen.AnnotationSize);
        Assert.Equal("Pen Changed Size", panel.Helper.HistoryManager.history.Last().Name);
        // The item's size is not remembered as the tool's.
        Mouse(panel, "Down", 240, 240);
        // The click at (240,240) hits nothing and clears the selection. The pen tool still reports
        // 7 afterwards, so the 3 given to the item was not stored as the tool's size.
        box.SelectedTool = box.PenTool;
        Assert.Equal(7, box.SelectedSize);
    }

    [Fact]
    public void UndoRightAfterATextNoteRemovesIt()
    {
        var panel = NewPanel();
        var toolbox = new AnnotationControls.Controls.ToolboxControl { AnnotationPanel = panel };
        panel.Helper.Toolbox.SelectedTool = panel.Helper.Toolbox.TextTool;
        Mouse(panel, "Down", 50, 60);
        TypeText(panel, "Note");
        // Undo is reached through the ToolboxControl's own ToolStrip button, found by its text,
        // rather than through the HistoryManager directly.
        toolbox.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Undo").PerformClick();
        Assert.Empty(panel.Helper.AnnotationItemList);
    }

    [Fact]
    public void UndoAndRedoReplayCreateMoveAndChange()
    {
        var panel = NewPanel();
        ToolBox box = panel.Helper.Toolbox;
        HistoryManager history = panel.Helper.HistoryManager;
        box.SelectedTool = box.RectangleTool;
        // The panel drag from (10,10) to (50,50) gives the rectangle the image points (20,20) and
        // (120,120)... ; more precisely (20,20) and (100,100). Dragging with the pointer from
        // (30,30) to (40,45) then moves it by (10,15) on the panel, which is (20,30) in the image.
        Drag(panel, new Point(10, 10), new Point(50, 50));
        var rectangle = panel.Helper.AnnotationItemList.Single();
        box.SelectedTool = box.ArrowTool;
        Drag(panel, new Point(30, 30), new Point(40, 45));
        box.SelectedSize = 6;
        box.SelectedColor = Color.Green;
        // history[0] is the entry from before anything was drawn, hence Skip(1). Each later entry
        // records exactly one operation.
        Assert.Equal(new[] { "Rectangle Created", "Rectangle Moved", "Rectangle Changed Size", "Rectangle Changed Color" },
            history.history.Skip(1).Select(h => h.Name));
        Assert.Equal(new[] { new Point(40, 50), new Point(120, 130) }, rectangle.Points);

        // Moving to an entry restores the state right after it. After the creation, that is the
        // original points, size 2 and red.
        history.MoveToItem(history.history[1]);
        Assert.Equal(new[] { new Point(20, 20), new Point(100, 100) }, rectangle.Points);
        Assert.Equal(2, rectangle.AnnotationSize);
        Assert.Equal(Color.Red, rectangle.AnnotationColor);
        history.MoveToItem(history.history[0]);
        Assert.Empty(panel.Helper.AnnotationItemList);

        // Going forward from the empty state brings back the same item instance, not a copy. Entry
        // 3 is after the size change but before the colour change, so the colour is still red.
        history.MoveToItem(history.history[3]);
        Assert.Same(rectangle, panel.Helper.AnnotationItemList.Single());
        Assert.Equal(6, rectangle.AnnotationSize);
        Assert.Equal(Color.Red, rectangle.AnnotationColor);
        Assert.Equal(new Point(40, 50), rectangle.Points[0]);
    }

    [Fact]
    public void AnnotationsSurviveSavingToXmlAndLoadingBack()
    {
        var panel = NewPanel();
        ToolBox box = panel.Helper.Toolbox;
        box.SelectedTool = box.PenTool;
        // The colour is half transparent, to check that the alpha survives saving.
        box.SelectedColor = Color.FromArgb(128, 10, 20, 30);
        Drag(panel, new Point(5, 5), new Point(25, 15));
        box.SelectedTool = box.TextTool;
        Mouse(panel, "Down", 50, 60);
        // The text mixes non-ASCII letters with XML's special characters <, & and quotes, to check
        // that they are escaped and read back unchanged.
        TypeText(panel, "Grüße; <ok> & \"ja\"");

        string xml = panel.SaveData();
        Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
        var copy = NewPanel();
        copy.LoadData(xml);
        var items = copy.Helper.AnnotationItemList;
        Assert.Equal(new[] { typeof(PenAnnotationItem), typeof(TextAnnotationItem) }, items.Select(i => i.GetType()));
        Assert.Equal(panel.Helper.AnnotationItemList[0].Points, items[0].Points);
        // The colours are compared as ARGB values, because Color equality also compares how a
        // colour was made, not just its value.
        Assert.Equal(Color.FromArgb(128, 10, 20, 30).ToArgb(), items[0].AnnotationColor.ToArgb());
        Assert.Equal("Grüße; <ok> & \"ja\"", ((TextAnnotationItem)items[1]).Text);
        // Saving the loaded copy gives the identical XML, so loading loses or reorders nothing.
        Assert.Equal(xml, copy.SaveData());
    }

    [Fact]
    public void RenderImageBurnsAnnotationsIntoACopyOfTheImage()
    {
        var panel = NewPanel();
        ToolBox box = panel.Helper.Toolbox;
        box.SelectedTool = box.RectangleTool;
        box.SelectedSize = 4;
        // With size 4, the panel drag from (10,10) to (40,30) gives a rectangle from (20,20) to
        // (80,60) in the 200x100 image.
        Drag(panel, new Point(10, 10), new Point(40, 30));

        // The way DrawingObject.RenderImage does it: no panel, annotations first, then the image.
        var image = new Bitmap(200, 100);
        using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.White);
        var helper = new AnnotationHelper(null);
        helper.LoadAnnotation(panel.SaveData());
        helper.DrawingImage = image;
        using (var rendered = (Bitmap)helper.RenderImage())
        {
            Assert.Equal(image.Size, rendered.Size);
            // (20,40) lies on the rectangle's left edge, so it is red. (50,40) lies inside, and
            // stays white because the rectangle is only an outline.
            Assert.Equal(Color.Red.ToArgb(), rendered.GetPixel(20, 40).ToArgb());
            Assert.Equal(Color.White.ToArgb(), rendered.GetPixel(50, 40).ToArgb());
        }
        // The source bitmap is still white at the edge pixel, so RenderImage drew on a copy and
        // not on DrawingImage itself.
        Assert.Equal(Color.White.ToArgb(), image.GetPixel(20, 40).ToArgb());
    }
}
