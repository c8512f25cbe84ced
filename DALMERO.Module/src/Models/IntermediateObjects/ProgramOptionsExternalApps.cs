/*
 * Persists one external application entry in the program options, owning an ExternalApplication
 * object that is created with each new record. Its display text comes from the nested
 * ExternalApplication.Caption path, and the application's members are shown inline in this
 * record's views. After each save it calls ApplicationOptions.FireChangeEvent, so code listening
 * there learns of the change.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Options;
using OmegaFramework.Module.Models;
using MilaRix.Models;

namespace DALMERO.Module.Models.IntermediateObjects {
    [DefaultProperty("ExternalApplication.Caption")]
    public class ProgramOptionsExternalApps : BaseObject {
        public ProgramOptionsExternalApps(Session session)
            : base(session) {
        }

        /// <summary>
        /// Runs only for new records, so each new entry gets its own ExternalApplication in the
        /// same session, while loaded entries keep their saved one.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            ExternalApplication = new ExternalApplication(Session);
        }

        protected override void OnSaved() {
            base.OnSaved();
            ApplicationOptions.FireChangeEvent();
        }
        
        /// <summary>
        /// Hidden from every view; the association name pairs it with the matching collection on
        /// ProgramOptions, which XPO updates when this reference is set.
        /// </summary>
        private ProgramOptions _ProgramOptions;
        [Association("ProgramOptionsExternalApps")] 
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public ProgramOptions ProgramOptions {
            get {
                return _ProgramOptions;
            }
            set {
                SetPropertyValue<ProgramOptions>("ProgramOptions", ref _ProgramOptions, value);
            }
        }

        private ExternalApplication _ExternalApplication;
        [ExpandObjectMembers(ExpandObjectMembers.Always)]
        public ExternalApplication ExternalApplication {
            get {
                return _ExternalApplication;
            }
            set {
                SetPropertyValue<ExternalApplication>("ExternalApplication", ref _ExternalApplication, value);
            }
        }
    }
}
