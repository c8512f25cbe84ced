/*
 * Plain data holder that pairs an object type, named by a string, with five independent access
 * flags: read, write, create, delete and navigate. It has no logic of its own, so what each flag
 * grants depends entirely on the code that fills and reads it.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Updating;
using DevExpress.Data.Filtering;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.CheckLists;
using DALMERO.Module.Models.Staffing;
using MilaRix.Interfaces.UpdateScripting;
using DALMERO.Module.Models.Stays;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Actions;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models;
using DevExpress.Persistent.Validation;
using MilaRix;
using MilaRix.Interfaces;


namespace DALMERO.Module {
    public class DefaultPermissions {
        public String ObjectType { get; set; }
        public bool AllowRead {get;set;}
        public bool AllowWrite {get;set;}
        public bool AllowCreate {get;set;}
        public bool AllowDelete {get;set;}
        public bool AllowNavigate {get;set;}
    }
}
