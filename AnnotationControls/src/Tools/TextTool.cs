/*
 * Lets the user place and edit text notes by laying a DevExpress TextEdit over the drawing panel.
 * A click on an existing text note selects it. A click elsewhere, with no editor open and no text
 * note selected, creates a new item and opens the editor at that point. The open editor is closed
 * and its text committed by Return or Escape, by the next click, or by a change of tool. The edit
 * and textItem fields are set by Edit and cleared by FinalizeText, and aHelper keeps the helper
 * that Edit received so the closing paths can reach it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Utils = AnnotationControls.Utils;
using AnnotationControls.Utils;
using AnnotationControls.AnnotationItems;
using DevExpress.XtraEditors;

namespace AnnotationControls.Tools {
    public class TextTool : Tool {

        private AnnotationHelper aHelper;
        private TextAnnotationItem textItem = null;
        private TextEdit edit = null;

        public TextTool() {
            // Seeds the size that ToolBox remembers for this tool the first time the tool is
            // selected.
            DefaultSize = 10;
        }

        public override void MouseDown(MouseEventArgs e, AnnotationHelper helper) {
            foreach (AnnotationItem annotationItem in helper.AnnotationItemList) {
                if (annotationItem is TextAnnotationItem && annotationItem.GetSelectionBounds(helper.aPanel).Contains(e.Location)) {
                    helper.SelectedAnnotationItem = annotationItem;
                    helper.InvalidateControl();
                    break;
                }
            }
            // With an editor open, the click only commits it. With a text note selected, for
            // example by the loop above, the click switches to the arrow tool instead of creating
            // a note.
            if (edit == null && !(helper.SelectedAnnotationItem is TextAnnotationItem)) {
                textItem = helper.ItemFactory.CreateAnnotationItem<TextAnnotationItem>();
                textItem.StartPoint = helper.PositionManager.GetPointOnImage(e.Location);
                Edit(textItem, helper);
            }else {
                if (edit != null) {
                    FinalizeText();
                }else
                    helper.Toolbox.SelectedTool = helper.Toolbox.ArrowTool;
            }
            base.MouseDown(e, helper);
        }
        private void FinalizeText() {
            // Edit subscribes each time it opens an editor, so unsubscribing here keeps at most
            // one subscription per open editor.
            aHelper.Toolbox.SelectedToolChanged -= Toolbox_SelectedToolChanged;
            textItem.Text = edit.Text;
			aHelper.aPanel.Controls.Remove(edit);
			edit.Dispose();
            edit = null;
            // Empty text drops the note: it is neither put back in the list nor recorded in
            // history, yet it still becomes the selection below.
            if (!string.IsNullOrEmpty(textItem.Text)) {
                aHelper.AddAnnotationItem(textItem);
                HistoryItem created = new HistoryItem();
                created.Create(textItem);
                aHelper.HistoryManager.AddHistoryItem(created);
                aHelper.InvokeItemChanged();
            }
            aHelper.SelectedAnnotationItem = textItem;
            textItem = null;
            aHelper.InvalidateControl();
        }
        private void edit_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape) {
                edit.KeyDown -= edit_KeyDown;
                FinalizeText();
            }
        }
        internal void Edit(TextAnnotationItem item, AnnotationHelper helper) {
            aHelper = helper;
            aHelper.Toolbox.SelectedToolChanged += Toolbox_SelectedToolChanged; ;
            // Taking an existing note out of the list records a delete in history. FinalizeText
            // adds it back with a create record if its text is not empty.
            aHelper.RemoveAnnotationItem(item);
            aHelper.InvalidateControl();
            textItem = item;
            edit = new TextEdit();
            edit.Text = textItem.Text;
            edit.Width = 150;
            edit.Height = 100;
            edit.Properties.AutoHeight = true;
            edit.Location = aHelper.PositionManager.GetPointOnViewPanel(textItem.StartPoint);
            edit.BackColor = Color.Transparent;
            edit.KeyDown += edit_KeyDown;
            helper.aPanel.Controls.Add(edit);
            edit.SelectAll();
            edit.Focus();
        }
        void Toolbox_SelectedToolChanged(object sender, EventArgs e) {
            if (edit != null)
                FinalizeText();
        }
    }
}
