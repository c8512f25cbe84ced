/*
 * Keeps the license text as one options record, stamps its creation and modification times, and
 * checks the text on save. OnSaving parses FileData with LicenseFileReader only while a main
 * window exists. A text whose signature fails makes GetKeyValuePairs throw, which stops the save.
 * Otherwise LicenseFileChanged subscribers are told, then LastModified is set and the base save
 * runs.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using MilaRix;
using MilaRix.Models;
using OmegaLicensing.Utils;

namespace OmegaLicensing.Models
{
    [ImageName("LicenseFileOptions")]
    public class LicenseFile : ApplicationOptions
    {
        public LicenseFile(Session session) : base(session)
        {
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Set only on a new object; LicenseExpiryWC bases its 60-day grace period and its
            // future-date check on this value.
            this.CreatedDate = DateTime.Now;
        }
        private DateTime _LastModified;

        public static event EventHandler LicenseFileChanged;

        protected override void OnSaving()
        {
            if (AppHelper.Application.MainWindow != null && !string.IsNullOrEmpty(FileData))
            {
                new LicenseFileReader().GetKeyValuePairs(FileData);
            }

            if (LicenseFileChanged != null)
            {
                LicenseFileChanged(this, EventArgs.Empty);
            }
            this.LastModified = DateTime.Now;
            base.OnSaving();

        }
        public DateTime LastModified
        {
            get { return _LastModified; }
            set { SetPropertyValue("LastModified", ref _LastModified, value); }
        }
        [RuleRequiredField("LicenseFile_FileData", DefaultContexts.Save)]
        [Size(-1)]
        public string FileData
        {
            get { return (string)GetPropertyValue("FileData"); }
            set { SetPropertyValue("FileData", value); }
        }
        public DateTime CreatedDate
        {
            get { return Convert.ToDateTime((GetPropertyValue("CreatedDate"))); }
            set { SetPropertyValue("CreatedDate", value); }

        }
    }
}
