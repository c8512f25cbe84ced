/*
 * Stores the text of a license file as a persistent XPO object derived from ApplicationOptions,
 * along with when it was created and last saved. AfterConstruction stamps CreatedDate on new
 * objects. Each save then runs OnSaving, which reads the expiry value through LicenseFileManager
 * if the application has a main window, raises the static LicenseFileChanged event and stamps
 * LastModified before the base save runs. FileData must be filled for validation to pass in the
 * Save context.
 */
using System;

using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

using MilaRix.Models;
using MilaRix;
using OmegaLicensing.Utils;

namespace OmegaLicensing.Models
{
    [ImageName("LicenseFileOptions")]
    public class LicenseFile : ApplicationOptions
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        public LicenseFile(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // XPO calls AfterConstruction only for newly created objects, not for objects loaded
            // from the database, so the created date is set once.
            this.CreatedDate = DateTime.Now;                
        }

        /// <summary>
        /// Used to spawn an event when the license file is updated
        /// </summary>
        public static event EventHandler LicenseFileChanged;

        /// <summary>
        /// Called upon save of the license file object
        /// </summary>
        protected override void OnSaving()
        {

            if (AppHelper.Application.MainWindow != null)
            {
                LicenseFileManager.GetValue("EXPIRYDATE");
            }

            // The event is static, so every subscriber hears about saves of any LicenseFile
            // instance; the null check skips raising it when nobody has subscribed.
            if (LicenseFileChanged != null)
            {
                LicenseFileChanged(this, EventArgs.Empty);
            }

            // This is set before base.OnSaving so that the new timestamp is part of the data
            // written by this save.
            this.LastModified = System.DateTime.Now;

            base.OnSaving();
        }

        private DateTime _LastModified;

        public DateTime LastModified
        {
            get
            {
                return _LastModified;
            }
            set
            {
                SetPropertyValue<DateTime>("LastModified", ref _LastModified, value);
            }
        }

        /// <summary>
        /// Size(-1) maps the column to unlimited-length text, so large license contents are not
        /// truncated.
        /// </summary>
        [Size(-1)]
        [RuleRequiredField("LicenseFile_FileData", DefaultContexts.Save)]
        public string FileData
        {
            get
            {
                return (string)GetPropertyValue("FileData");
            }
            set
            {
                SetPropertyValue("FileData", value);
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return Convert.ToDateTime(GetPropertyValue("CreatedDate"));
            }
            set
            {
                SetPropertyValue("CreatedDate", value);
            }
        }

    }

}
