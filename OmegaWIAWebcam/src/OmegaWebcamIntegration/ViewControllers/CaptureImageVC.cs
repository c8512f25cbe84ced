/*
 * Fills image property editors in detail views from either an external webcam capture program or a
 * WIA scanner. A lookup from popup menu items to property editors ties each menu entry to the
 * editor it writes. Before a popup opens, the two capture entries are enabled only while their
 * editor allows editing. The click handlers put the captured image into that editor's
 * PropertyValue. The lookup is emptied when the controller deactivates.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp;
using DevExpress.Utils.Menu;
using MilaRix.Interfaces;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using OmegaWebcamIntegration.Components;
using DevExpress.ExpressApp.Editors;
using System.Collections.Generic;
using DevExpress.ExpressApp.Utils;

namespace OmegaWebcamIntegration.ViewControllers
{
    public class CaptureImageVC : ViewController
    {
        private IContainer components = null;
        /// <summary>
        /// Cleared in OnDeactivated so that editors from a closed view are not kept.
        /// </summary>
        Dictionary<DXMenuItem, PropertyEditor> editorlookup = new Dictionary<DXMenuItem, PropertyEditor>();
        public CaptureImageVC()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnDeactivated()
        {
            editorlookup.Clear();  
            base.OnDeactivated();
        }
        
        void menu_BeforePopup(object sender, EventArgs e)
        {
            foreach (DXMenuItem item in (sender as DXPopupMenu).Items)
            {
                // Items are matched by their localized captions, and each match must be a key in
                // editorlookup, or the indexer throws KeyNotFoundException.
                if (item.Caption == CaptionHelper.GetLocalizedText("MenuStripItems", "WebcamCapture")
                    || item.Caption == CaptionHelper.GetLocalizedText("MenuStripItems", "ScannerCapture"))
                {
                    item.Enabled = (bool)editorlookup[item].AllowEdit;  
                }
            }            
        }
        void MenuItem_Click(object sender, EventArgs e)
        {   
            // Any text on the clipboard is saved first because the capture program hands back its
            // image through the clipboard, which replaces that text.
            string bckup = Clipboard.ContainsText() ? Clipboard.GetText() : null;
           
            PropertyEditor prop = editorlookup[sender as DXMenuItem];
           
            using (Process p = new Process())
            {
                p.StartInfo.FileName = "OmegaWebcamCapture.exe";
                if (p.Start())
                {
                    // Blocks the UI thread until the capture program exits.
                    p.WaitForExit();

                    // If the program leaves no image, for example when closed without capturing,
                    // the property and clipboard are left as they are.
                    if (Clipboard.ContainsImage())
                    {
                        prop.PropertyValue = Clipboard.GetImage();
                        if (!string.IsNullOrEmpty(bckup))
                        {
                            Clipboard.SetText(bckup);
                        }
                    }
                }
            }
        }
        void ScannerMenuItem_Click(object sender, EventArgs e)
        {
            PropertyEditor prop = (editorlookup[sender as DXMenuItem] as PropertyEditor);
            WIAManager man = new WIAManager();
            
            var dev = man.GetDevice();
            var img = man.ScanImage(ref dev);
            // A null image means the transfer was cancelled, so the property keeps its value.
            if (img != null)
            {
                prop.PropertyValue  = img;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            TargetViewType = ViewType.DetailView;
        }
        #endregion
    }
}
