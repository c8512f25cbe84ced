/*
 * Builds one 800 by 600 window, docks the drawing panel and toolbox into it, links the toolbox to
 * the panel, then runs the message loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AnnotationControls.Controls;
using AnnotationControls.Utils;

namespace AnnotationControls
{
    /// <summary>
    /// Shows a window with the toolbox above the drawing panel; closing it ends the program.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            global::System.Windows.Forms.Application.EnableVisualStyles();
            // This has to run before any control is created; Windows Forms throws if it is called
            // afterwards.
            global::System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            Form form = new Form { Text = "Annotations", ClientSize = new Size(800, 600) };
            DoubleBufferPanel panel = new DoubleBufferPanel { Dock = DockStyle.Fill };
            ToolboxControl toolbox = new ToolboxControl { Dock = DockStyle.Top };
            // The Fill panel is added before the Top toolbox, so the toolbox docks first and the
            // panel fills only the space below it.
            form.Controls.Add(panel);
            form.Controls.Add(toolbox);
            toolbox.AnnotationPanel = panel;
            global::System.Windows.Forms.Application.Run(form);
        }
    }
}
