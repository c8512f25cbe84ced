/*
 * Registers the module with the application and with the update-script manager. The constructor
 * declares the required system and business-class modules, then registers the module as an
 * update-script provider. Setup passes FieldDetails and each exported type derived from Field to
 * NewActionVC.RemoveTypeFromNewAction. The two provider methods supply the scripts to run: two
 * update scripts and no pre-update scripts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.BaseImpl;
using MilaRix.Interfaces.UpdateScripting;
using MilaRix.Utils;
using LandaTec.Module.Updates;


using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module
{
    public sealed class LandaTecModule : ModuleBase,IUpdateScriptProvider
    {
        private IContainer components;

        public LandaTecModule()
        {
            InitializeComponent();
            AutomaticUpdateScriptManager.RegisterUpdateScriptProvider(this);
        }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            foreach (Type type in GetExportedTypes())
            {
                // Field itself is skipped; only its derived types are passed on.
                if (typeof(Field).IsAssignableFrom(type) && type != typeof(Field)) {
                    OmegaFramework.Module.ViewControllers.NewActionVC.RemoveTypeFromNewAction(type);
                }
            }
            OmegaFramework.Module.ViewControllers.NewActionVC.RemoveTypeFromNewAction(typeof(FieldDetails));
        }

        #region implementation update scripting

        /// <summary>
        /// lastupdate is ignored, so both scripts are returned on every call.
        /// </summary>
        public IList<IUpdateScript> GetUpdateScripts(DateTime lastupdate)
        {
            return new List<IUpdateScript>()
            {
                new UpdateFieldNameSize(),
                new DeleteFieldSetOptionsCodeUpdate()
            };            
        }

        /// <summary>
        /// lastupdate is ignored here too, and the list is always empty.
        /// </summary>
        public IList<IUpdateScript> GetPreUpdateScripts(DateTime lastupdate)
        {
                return new List<IUpdateScript>() ;                           
            
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this branch is not taken.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule));
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule));
        }
    }
}
