/*
 * Builds and caches one WinForms context menu per XAF view, offering undo, cut, copy, paste,
 * delete and select all for DevExpress text editors. ContextMenuStrip looks the view up in a
 * static dictionary and creates the menu on first request. The entry is disposed and removed when
 * the view closes or starts disposing. Each item finds its target editor at click time by walking
 * from the item to its owning strip's SourceControl, so one strip can serve whatever editor it is
 * shown over. Items are located by their string Tag, and the Opening handler enables each one from
 * the editor's selection, undo state and the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;
using View = DevExpress.ExpressApp.View;

namespace MilaRix.Utils {
    public class ContextMenuHelper {
        /// <summary>
        /// Static and keyed by view instance, so an entry stays until that view's Closed or
        /// Disposing event removes it.
        /// </summary>
        static Dictionary<View, ContextMenuStrip> menuStrips = new Dictionary<View, ContextMenuStrip>();
        /// <summary>
        /// Creates the strip on the first call for a view; later calls for the same view return
        /// that same instance.
        /// </summary>
        public static ContextMenuStrip ContextMenuStrip(View view) {
            if (!menuStrips.ContainsKey(view))
            {
                CreateMenuStrip(view);
            }
            return menuStrips[view];
        }
        private static void CreateMenuStrip(View view)
        {
            ContextMenuStrip menuStrip = new ContextMenuStrip();

            ToolStripMenuItem undoMenuItem = null;
            ToolStripMenuItem cutMenuItem = null;
            ToolStripMenuItem copyMenuItem = null;
            ToolStripMenuItem pasteMenuItem = null;
            ToolStripMenuItem deleteMenuItem = null;
            ToolStripMenuItem selectAllMenuItem = null;

            // Localization group passed to CaptionHelper; the second argument names the item text
            // within it.
            const string menuStripKey = "MenuStripItems";
            undoMenuItem = new ToolStripMenuItem(CaptionHelper.GetLocalizedText(menuStripKey, "Undo"), ImageLoader.Instance.GetImageInfo("Undo").Image);
            undoMenuItem.Click += new EventHandler(undo_Click);
            // These Tag strings are what FindItem matches in menuStrip_Opening, so each must equal
            // the string used there.
            undoMenuItem.Tag = "Undo";
            cutMenuItem = new ToolStripMenuItem(CaptionHelper.GetLocalizedText(menuStripKey, "Cut"), ImageLoader.Instance.GetImageInfo("Cut").Image);
            cutMenuItem.Click += new EventHandler(cut_Click);
            cutMenuItem.Tag = "Cut";
            copyMenuItem = new ToolStripMenuItem(CaptionHelper.GetLocalizedText(menuStripKey, "Copy"), ImageLoader.Instance.GetImageInfo("MenuBar_Copy").Image);
            copyMenuItem.Click += new EventHandler(copy_Click);
            copyMenuItem.Tag = "Copy";
            pasteMenuItem = new ToolStripMenuItem(CaptionHelper.GetLocalizedText(menuStripKey, "Paste"), ImageLoader.Instance.GetImageInfo("MenuBar_Paste").Image);
            pasteMenuItem.Click += new EventHandler(paste_Click);
            pasteMenuItem.Tag = "Paste";
            deleteMenuItem = new ToolStripMenuItem(CaptionHelper.GetLocalizedText(menuStripKey, "Delete"), ImageLoader.Instance.GetImageInfo("MenuBar_Delete").Image);
            deleteMenuItem.Click += new EventHandler(delete_Click);
            deleteMenuItem.Tag = "Delete";
            // Select all is the only item created without an image.
            selectAllMenuItem = new ToolStripMenuItem(CaptionHelper.GetLocalizedText(menuStripKey, "SelectAll"));
            selectAllMenuItem.Click += new EventHandler(selectall_Click);
            selectAllMenuItem.Tag = "SelectAll";

            menuStrip.Items.Add(undoMenuItem);
            menuStrip.Items.Add(new ToolStripSeparator());
            menuStrip.Items.Add(cutMenuItem);
            menuStrip.Items.Add(copyMenuItem);
            menuStrip.Items.Add(pasteMenuItem);
            menuStrip.Items.Add(deleteMenuItem);
            menuStrip.Items.Add(new ToolStripSeparator());
            menuStrip.Items.Add(selectAllMenuItem);
            // Opening recomputes every item's Enabled state just before the strip is shown.
            menuStrip.Opening += new System.ComponentModel.CancelEventHandler(menuStrip_Opening);

            // Both events lead to RemoveItem; whichever fires second finds no entry and does
            // nothing.
            view.Closed += view_Closed;
            view.Disposing += view_Disposing;
            // Added last; ContextMenuStrip only calls this after ContainsKey returned false, so
            // the key is new.
            menuStrips.Add(view, menuStrip);
        }
        static void view_Disposing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RemoveItem(sender as View);     
        }
        static void view_Closed(object sender, EventArgs e)
        {
            RemoveItem(sender as View);
        }
        static private void RemoveItem(View view)
        {
            ContextMenuStrip item = null;
            // TryGetValue lets a repeated removal for the same view pass without effect.
            if (menuStrips.TryGetValue(view,out item))
            {
                item.Dispose();
                menuStrips.Remove(view);
            }
        }

        static void selectall_Click(object sender, EventArgs e)
        {
            ((BaseEdit)FindEdit(sender)).SelectAll();
        }
        static void delete_Click(object sender, EventArgs e)
        {
            // Delete removes only the selected text.
            FindEdit(sender).SelectedText = "";
        }
        static void paste_Click(object sender, EventArgs e)
        {
            FindEdit(sender).Paste();
        }
        static void copy_Click(object sender, EventArgs e)
        {
            TextEdit edit = FindEdit(sender);

            // With a selection, only the selection is copied; with none, the whole text goes to
            // the clipboard, which is why Copy is enabled whenever the text is non-empty.
            if (edit.SelectedText != "")
            {
                edit.Copy();
            }
            else
            {
                Clipboard.SetText(edit.Text);
            }
        }
        static void cut_Click(object sender, EventArgs e)
        {
            FindEdit(sender).Cut();
        }
        static void undo_Click(object sender, EventArgs e)
        {
            FindEdit(sender).Undo();
        }
        /// <summary>
        /// Example: text "abc" with "ab" selected enables Cut, Copy and Delete, and SelectAll
        /// because 2 &lt; 3; with all of "abc" selected, SelectAll is disabled.
        /// </summary>
        static void menuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextEdit edit = FindEdit(sender);
            ContextMenuStrip menu = sender as ContextMenuStrip;
            // Null and empty selections are treated alike.
            bool hasSelection = edit.SelectedText != null && edit.SelectedText != "";
            FindItem(menu, "Undo").Enabled = edit.CanUndo;
            FindItem(menu, "Cut").Enabled = hasSelection;
            FindItem(menu, "Copy").Enabled = hasSelection || (edit != null && edit.Text != "");
            // Paste depends only on whether the clipboard holds text, not on the editor.
            FindItem(menu, "Paste").Enabled = Clipboard.ContainsText();
            FindItem(menu, "Delete").Enabled = hasSelection;
            FindItem(menu, "SelectAll").Enabled = !hasSelection || edit.SelectionLength < edit.Text.Length;
        }
        /// <summary>
        /// Returns the first item whose Tag equals the string, or null if none does; separators
        /// carry no Tag and never match.
        /// </summary>
        static ToolStripMenuItem FindItem(ContextMenuStrip menu, string tag)
        {
            foreach (ToolStripItem item in menu.Items)
            {
                if (item.Tag as string == tag)
                {
                    return item as ToolStripMenuItem;
                }
            }
            return null;
        }
        static TextEdit FindEdit(object sender)
        {
            // SourceControl is the control the strip was opened over; when that is an inner
            // control, its Parent is tried as the TextEdit.
            if (sender is ContextMenuStrip)
            {
                TextEdit edit = (sender as ContextMenuStrip).SourceControl as TextEdit;
                if (edit == null)
                {
                    edit = (sender as ContextMenuStrip).SourceControl.Parent as TextEdit;
                }
                return edit;
            }
            else if (sender is ToolStripItem)
            {
                // A clicked item resolves through its Owner strip, so it acts on the same editor
                // the menu was opened over.
                return FindEdit((sender as ToolStripItem).Owner as ContextMenuStrip);
            }
            return null;
        }
    }
}
