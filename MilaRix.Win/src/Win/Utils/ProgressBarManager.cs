/*
 * Shows background worker progress in the main ribbon form's status bar. Each creation method puts
 * an item at the front of the status bar, hooks the worker's events and records the link in a
 * static map keyed by worker. Progress events update that link. Completion removes it, shows the
 * completion message on success and rethrows the worker's exception otherwise.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using MilaRix.Utils;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;

namespace MilaRix.Win.Utils {
    public class ProgressBarManager {

        /// <summary>
        /// A worker maps to one link; Add throws ArgumentException if the same worker is registered
        /// again.
        /// </summary>
        static Dictionary<BackgroundWorker, DevExpress.XtraBars.BarItemLink> itemLinks = new Dictionary<BackgroundWorker, BarItemLink>();
        public static BarItemLink CreateIndicator(OmegaBackgroundWorker worker, string barcaption) {
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            BarStaticItem item = new BarStaticItem() { Alignment = BarItemLinkAlignment.Right, TextAlignment = System.Drawing.StringAlignment.Near, Caption = barcaption };
            worker.StatusMessage = barcaption;
            item.Name = Guid.NewGuid().ToString();
            // Requires the main window template to be a RibbonForm; otherwise form is null and the
            // next line throws NullReferenceException.
            RibbonForm form = AppHelper.Application.MainWindow.Template as RibbonForm;
            form.Ribbon.Items.Insert(0, item);
            // Inserted at index 0, so the newest indicator comes first among the status bar links.
            BarItemLink barItemLink = form.Ribbon.StatusBar.ItemLinks.Insert(0, item);

            itemLinks.Add(worker, barItemLink);
            return barItemLink;
        }
        public static BarItemLink CreateProgressIndicator(OmegaBackgroundWorker worker, string barcaption) {
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.StatusMessage = barcaption;
            BarEditItem item = new BarEditItem {Alignment = BarItemLinkAlignment.Right, Caption = barcaption, CaptionAlignment = DevExpress.Utils.HorzAlignment.Near, Edit = new RepositoryItemProgressBar(), Name = Guid.NewGuid().ToString()};
            RibbonForm form = AppHelper.Application.MainWindow.Template as RibbonForm;
            form.Ribbon.Items.Insert(0, item);
            BarItemLink barItemLink = form.Ribbon.StatusBar.ItemLinks.Insert(0, item);
            itemLinks.Add(worker, barItemLink);
            return barItemLink;
        }
        private static void worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            (itemLinks[sender as BackgroundWorker].Item as BarEditItem).EditValue = e.ProgressPercentage;
            itemLinks[sender as BackgroundWorker].Caption = (sender as OmegaBackgroundWorker).StatusMessage;
            // Pumps pending window messages so the change paints at once.
            System.Windows.Forms.Application.DoEvents();
        }
        private static void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // The message is read before the indicator is removed; it appears only when no
            // exception was recorded, and a recorded exception is rethrown from this handler.
            string completiontext = (sender as OmegaBackgroundWorker).CompletionMessage;
            RemoveIndicator(sender as OmegaBackgroundWorker);
            if ((sender as OmegaBackgroundWorker).Exception == null)
                if (completiontext != null)
                    XtraMessageBox.Show(completiontext);
            if ((sender as OmegaBackgroundWorker).Exception != null)
                throw (sender as OmegaBackgroundWorker).Exception;
            (sender as OmegaBackgroundWorker).Dispose();
        }
        public static void RemoveIndicator(OmegaBackgroundWorker worker) {
            var form = AppHelper.Application.MainWindow.Template as RibbonForm;
            // The indexer throws KeyNotFoundException for an unregistered worker, so each
            // registration can be removed only once.
            form.Ribbon.StatusBar.ItemLinks.Remove(itemLinks[worker]);
            itemLinks.Remove(worker);
        }
    }
    
    class WorkItems {
        public WorkItems(BarItemLink baritemlink, string completiontext) {
            this.Link = baritemlink;
            this.CompletionText = completiontext;
        }
        public BarItemLink Link { get; set; }
        public string CompletionText { get; set; }
    }    
}
