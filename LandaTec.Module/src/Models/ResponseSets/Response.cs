/*
 * One answer inside a ResponseSet: field text, answer as a string, score, comment, order, and a
 * reference to its FieldDetails. Visibility is kept in an Or-combined BoolList built lazily from
 * the string VisibleListDefinition. Any change to that list rewrites the string and records the
 * owning set's Oid in ResponseSetOid. Typed subclasses read Answer through ChangeType and write it
 * through SetText. Valid feeds ResponseSet's save rule.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Utils;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.ResponseSets {
    [VisibleInReports]
    public class Response : BaseObject{
        /// <summary>
        /// Keeps the owning set's Oid even when the reference is cleared, because every update
        /// overwrites it only with a non-null set's Oid.
        /// </summary>
        [Persistent]
        [Browsable(false)]
        public Guid ResponseSetOid = Guid.Empty;
        public Response(Session session) : base(session) { }

        public override void AfterConstruction(){
            base.AfterConstruction();
        }

        private int _Score;

        /// <summary>
        /// Clearing visibleList makes the next read of Visible rebuild it from the stored
        /// definition. That read also wires ResultValueChanged, while Changed is wired here only
        /// for loaded objects.
        /// </summary>
        protected override void OnLoaded() {
            base.OnLoaded();
            visibleList = null;
            Visible.Changed += Visible_Changed;
        }

        private void visibleList_ResultValueChanged(object sender, BoolValueChangedEventArgs e) {
            UpdateBoolListAndResponseOid();
        }

        [RuleFromBoolProperty("Response_Required", DefaultContexts.Save)]
        [NonPersistent]
        public virtual bool Valid {
            get {
                bool valueResponseAttached = Visible && this.FieldDetails.Required && (this.Answer == null || this.Answer == "");
                return !valueResponseAttached;
            }
        }

        private void Visible_Changed(object sender, EventArgs e) {
            UpdateBoolListAndResponseOid();
        }

        /// <summary>
        /// The definition is refreshed before the base save, so the stored string matches the
        /// current keys.
        /// </summary>
        protected override void OnSaving() {
            UpdateBoolListAndResponseOid();
            base.OnSaving();
        }
        /// <summary>
        /// Only true entries are written, for example "a=True,b=True,"; when nothing is true the
        /// definition is empty.
        /// </summary>
        private void UpdateBoolListAndResponseOid() {
            String results = "";
            foreach (string key in Visible.GetKeys()) {
                if (Visible[key]) {
                    results += String.Format("{0}={1},", key, Visible[key]);
                }
            }
            this.VisibleListDefinition = results;
            // A null ResponseSet leaves the previous Oid in place.
            ResponseSetOid = (ResponseSet == null) ? ResponseSetOid : ResponseSet.Oid;
        }
        /// <summary>
        /// Records the set's Oid before the base deletion runs, so the link survives in
        /// ResponseSetOid.
        /// </summary>
        protected override void OnDeleting() {
            if (ResponseSet != null) {
                ResponseSetOid = ResponseSet.Oid;    
            }
            base.OnDeleting();
        }
        #region Value
        [Size(SizeAttribute.Unlimited)]
        public string FieldText {
            get { return GetPropertyValue<string>("FieldText"); }
            set { SetPropertyValue<string>("FieldText", value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public string Answer {
            get { return GetPropertyValue<string>("Answer"); }
            set { SetPropertyValue<string>("Answer", value); }
        }

        /// <summary>
        /// Backed by _Score through the ref overload of SetPropertyValue.
        /// </summary>
        public int Score {
            get { return _Score; }
            set { SetPropertyValue<int>("Score", ref _Score, value);}
        }
        /// <summary>
        /// A plain reference, not an association, so FieldDetails has no collection of its
        /// responses.
        /// </summary>
        public FieldDetails FieldDetails {
            get {
                return GetPropertyValue<FieldDetails>("FieldDetails");
            }
            set {
                SetPropertyValue<FieldDetails>("FieldDetails", value);
            }
        }

        public Boolean AllowComments {
            get { return GetPropertyValue<Boolean>("AllowComments"); }
            set { SetPropertyValue<Boolean>("AllowComments", value); }
        }

        public int Order {
            get { return GetPropertyValue<int>("Order"); }
            set { SetPropertyValue<int>("Order", value); }
        }
        #endregion

        /// <summary>
        /// Holds "key=True," pairs, such as "a=True,b=True,", and is hidden from the UI.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [Browsable(false)]
        public string VisibleListDefinition{
            get { return GetPropertyValue<String>("VisibleListDefinition"); }
            set { SetPropertyValue<String>("VisibleListDefinition", value); }
        }

        [NonPersistent]
        public BoolList Visible {
            // Built once per instance until OnLoaded clears it. "a=True,b=True," splits on commas
            // with empty entries dropped, then each piece splits on '=' to set a and b to true.
            // Under Or, an empty list reads false and any true key makes it true, so dropping
            // false keys on save does not change the result after reload.
            get {
                if (visibleList == null) {
                    visibleList = new BoolList(false, BoolListOperatorType.Or);
                    visibleList.ResultValueChanged += visibleList_ResultValueChanged;
                    if (VisibleListDefinition != null) {
                        foreach (string str in VisibleListDefinition.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)) {
                            string[] param = str.Split('=');
                            visibleList[param[0]] = Convert.ToBoolean(param[1]);
                        }
                    } 
                }
                return visibleList;
            }
        }

        [Size(SizeAttribute.Unlimited)]
        public string Comment{
            get { return GetPropertyValue<string>("Comment"); }
            set { SetPropertyValue<string>("Comment", value); }
        }

        [Association("ResponseSet-Response")]
        public ResponseSet ResponseSet {
            get { return (ResponseSet)GetPropertyValue("ResponseSet"); }
            // Setting a set also records its Oid. Setting null keeps the old Oid.
            set { 
                SetPropertyValue<ResponseSet>("ResponseSet", value); 
                ResponseSetOid = value == null ? ResponseSetOid : value.Oid; 
            }
        }

        /// <summary>
        /// Returns default(T) for null, such as 0, false or DateTime.MinValue. Convert.ChangeType
        /// parses with the current culture. A failed parse, such as "12.5" to Int32, is logged and
        /// also returns default(T).
        /// </summary>
        internal T ChangeType<T>(string value) {
            try {
                if (value == null) {
                    return (T)Activator.CreateInstance(typeof(T));
                } else {
                    return (T)Convert.ChangeType(value, typeof(T));
                }
            } catch (Exception exception) {
                DevExpress.Persistent.Base.Tracing.Tracer.LogError(exception);
                return (T)Activator.CreateInstance(typeof(T));
            }
        }

        /// <summary>
        /// Stores value.ToString() or null, then raises an extra Answer change notification that
        /// carries the previous text.
        /// </summary>
        internal void SetText(object value) {
            String oldValue = Answer;
            if (value == null) {
                Answer = null;
            } else {
                Answer = value.ToString();
            }
            OnChanged("Answer", oldValue, Answer);
        }

        BoolList visibleList;
    }
}
