/*
 * Blocks saving a Stay once licensed capacity is exceeded. On each commit of a Stay view it counts
 * current stays, meaning those with no discharge date or one from tomorrow on. It compares that
 * count with the licensed maximum and throws a localized license error unless the stay being saved
 * is already current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using DALMERO.Module.Models.Stays;
using OmegaLicensing.Utils;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Utils;

namespace DALMERO.Module.ViewControllers {
    public class StayLicensingVC : ViewController {
        private System.ComponentModel.IContainer components;

        public StayLicensingVC() {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
            View.ObjectSpace.Committing += new EventHandler<CancelEventArgs>(ObjectSpace_Committing);
        }
        protected override void OnDeactivated() {
            View.ObjectSpace.Committing -= new EventHandler<CancelEventArgs>(ObjectSpace_Committing);
            base.OnDeactivated();
        }
        void ObjectSpace_Committing(object sender, CancelEventArgs e) {
            Stay stay = View.CurrentObject as Stay;
            if (stay != null) {
                // A zero maximum turns the check off. The decimal cast keeps the ratio exact. With
                // a maximum of 20, 20 current stays give 21/20 = 1.05 and pass, while 21 give
                // 22/20 = 1.1 and are refused. With the default of 3, reaching 3 already refuses,
                // since 4/3 exceeds 1.1.
                if ((MaxStayCount <= CurrentStayCount && MaxStayCount != 0)
                    && (decimal)(CurrentStayCount + 1) / MaxStayCount >= 1.1M && !IsCurrentStay(stay)) {
                    throw new InvalidOperationException(string.Format(CaptionHelper.GetLocalizedText("Exceptions", @"LicenseExceeded"), CaptionHelper.GetClassCaption(View.ObjectTypeInfo.Type.FullName)));
                }
            }
        }
        bool IsCurrentStay(Stay stay) {
            List<CriteriaOperator> filters = new List<CriteriaOperator>();
            // Today plus 24 hours is the next midnight, so a stay discharged today or earlier is
            // not current.
            filters.Add(new BinaryOperator("DischargeDate", (DateTime.Today).AddHours(24), BinaryOperatorType.GreaterOrEqual));
            filters.Add(new NullOperator("DischargeDate"));
            CriteriaOperator comparestaydate = new GroupOperator(GroupOperatorType.Or, filters);
            // Matching by Oid finds the stay only if it is already stored as current, so such a
            // stay can still be edited while over the limit.
            CriteriaOperator main = new GroupOperator(GroupOperatorType.And, comparestaydate, new BinaryOperator("Oid", stay.Oid));
            XPView view = new XPView(((XPObjectSpace)View.ObjectSpace).Session, typeof(Stay));
            view.Criteria = main;
            // Count() gives a single aggregated row, which is read at index 0.
            view.AddProperty("StayCount", "Count()");
            return Convert.ToInt32(view[0]["StayCount"]) > 0;
        }

        private int CurrentStayCount {
            get {
                List<CriteriaOperator> filters = new List<CriteriaOperator>();
                filters.Add(new BinaryOperator("DischargeDate", (DateTime.Today).AddHours(24), BinaryOperatorType.GreaterOrEqual));
                filters.Add(new NullOperator("DischargeDate"));
                CriteriaOperator main = new GroupOperator(GroupOperatorType.Or, filters);
                XPView view = new XPView(((XPObjectSpace)View.ObjectSpace).Session, typeof(Stay));
                view.Criteria = main;
                view.AddProperty("StayCount", "Count()");
                // Each read runs a new count query, and the commit check reads it up to twice.
                return Convert.ToInt32(view[0]["StayCount"]);
            }
        }

        private int MaxStayCount {
            get {
                int maxcount = 3;
                // Read on every access. A null or empty MaxStays keeps the default of 3, and a
                // non-numeric value makes Convert.ToInt32 throw.
                string maxcountstr = LicenseFileManager.GetValue("MaxStays");
                if (maxcountstr != null && maxcountstr != "") {
                    maxcount = Convert.ToInt32(maxcountstr);
                }
                return maxcount;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.TargetObjectType = typeof(Stay);
        }
    }
}
