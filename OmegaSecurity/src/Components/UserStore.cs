/*
 * Keeps each user's UI model differences in the database, one XmlStore per model aspect under the
 * current user's XmlUser record. SaveDifference writes the non-empty aspects, and Load reads them
 * back into the model. Load first clears the user's DontSaveModelOnExit flag, so saving is on
 * again until something sets the flag. ApplyModelDifferences and CreateXMLUser let other code put
 * differences in place for a given user without going through a model.
 */
using System;

using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security.Strategy;
using OmegaSecurity.Models;
using MilaRix;



namespace OmegaSecurity.Components
{
    public partial class UserStore : ModelDifferenceStore
    {
        /// <summary>
        /// Used only to create the object spaces that each load and save works in.
        /// </summary>
        XafApplication application;

        /// <summary>
        /// This XML declaration is prepended to every difference that SaveDifference writes.
        /// ApplyModelDifferences stores its data without it.
        /// </summary>
        static readonly internal string xmlHeader = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>{0}", Environment.NewLine);

        public override string Name
        {
            get { return "UserStore"; }
        }


        public UserStore(XafApplication winApplication)
        {
            application = winApplication;
        }
        /// <summary>
        /// For subclasses, this constructor takes the application from AppHelper instead of an
        /// argument.
        /// </summary>
        protected UserStore()
        {
            application = AppHelper.Application;
        }
        /// <summary>
        /// Looks the record up in a fresh object space of its own, so the XmlUser returned is not
        /// in the space that Load works in.
        /// </summary>
        private XmlUser FindXmlUserByCurrentUser()
        {
            return application.CreateObjectSpace().FindObject<XmlUser>(new BinaryOperator("UserId", SecuritySystem.CurrentUserId));
        }

        /// <summary>
        /// A linear search that returns the first store whose aspect matches exactly, or null when
        /// none does.
        /// </summary>
        private XmlStore FindStoreByAspect(XPCollection<XmlStore> stores, string aspect)
        {
            foreach (XmlStore current in stores)
            {
                if (current.Aspect == aspect)
                {
                    return current;
                }
            }
            return null;
        }
        public override void Load(ModelApplicationBase model)
        {
            IObjectSpace objectSpace = application.CreateObjectSpace();
            ModelXmlReader reader = new ModelXmlReader();
            XmlUser user = this.FindXmlUserByCurrentUser();
            // The flag is reset and committed before any difference is read, so it is cleared even
            // when the user has no stored differences.
            OmegaUser RemoteUser = objectSpace.GetObjectByKey(DevExpress.ExpressApp.SecuritySystem.UserType, DevExpress.ExpressApp.SecuritySystem.CurrentUserId) as OmegaUser;
            RemoteUser.DontSaveModelOnExit = false;
            RemoteUser.Save();
            objectSpace.CommitChanges();
            if (user != null)
            {
                foreach (XmlStore current in user.Aspects)
                {
                    // Stores without an aspect are skipped when loading.
                    if (current.Aspect != null)
                    {
                        reader.ReadFromString(model, current.Aspect, current.XmlData);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the XML user record that holds the UI model differences of the given user.
        /// </summary>
        public static XmlUser CreateXMLUser(SecuritySystemUser user, IObjectSpace space){
                // The record is saved but the space is not committed, so the caller must commit
                // it.
                XmlUser res = space.CreateObject<XmlUser>();
                res.UserId = space.GetObject<Guid>(user.Oid);
                res.Save();
                return res;
        }
        public static void ApplyModelDifferences(string xmlData, string language, XmlUser user)
        {
            XmlStore xmlStore = null;
            // Reuses the first store whose aspect equals the language. Otherwise a new store is
            // created in the user's session and attached, so each language keeps one store.
            foreach (XmlStore current in user.Aspects)
            {
                if (current.Aspect == language)
                {
                    xmlStore = current;
                    break;
                }
            }
            if (xmlStore == null)
            {
                xmlStore = new XmlStore(user.Session);
                xmlStore.Aspect = language;
                user.Aspects.Add(xmlStore);
            }
            // Replaces the whole difference for that language and saves without committing.
            xmlStore.XmlData = xmlData;
            xmlStore.Save();
        }

        public override void SaveDifference(DevExpress.ExpressApp.Model.Core.ModelApplicationBase model)
        {
            // Any error while saving is logged through Tracer and swallowed, so a failed save
            // never reaches the caller.
            try
            {
                using (DevExpress.ExpressApp.IObjectSpace objectSpace = application.CreateObjectSpace())
                {
                    if (SecuritySystem.CurrentUser != null)
                    {
                        // Saving is skipped entirely when the application is set to exit without
                        // saving, or when the user's DontSaveModelOnExit flag is set. No record is
                        // created in either case.
                        if (AppHelper.ExitWithoutSavingModelChanges)
                        {
                            return;
                        }
                        else
                        {
                            if (SecuritySystem.CurrentUser != null && !(objectSpace.GetObject(SecuritySystem.CurrentUser) as OmegaUser).DontSaveModelOnExit)
                            {
                                XmlUser user = objectSpace.FindObject<XmlUser>(new BinaryOperator("UserId", SecuritySystem.CurrentUserId));
                                // A user saving for the first time gets a new XmlUser keyed by the
                                // current user id.
                                if (user == null)
                                {
                                    user = objectSpace.CreateObject<XmlUser>();
                                    user.UserId = SecuritySystem.CurrentUserId as Guid?;
                                }
                                for (int i = 0; i < model.AspectCount; i++)
                                {
                                    ModelXmlWriter writer = new ModelXmlWriter();
                                    string aspect = model.GetAspect(i);
                                    string modeldiff = writer.WriteToString(model, i);
                                    // An aspect with no differences leaves any earlier stored
                                    // difference for that aspect unchanged.
                                    if (!string.IsNullOrEmpty(modeldiff))
                                    {
                                        XmlStore store = FindStoreByAspect(user.Aspects, aspect);
                                        if (store == null)
                                        {
                                            store = objectSpace.CreateObject<XmlStore>();
                                        }
                                        store.User = user;
                                        store.Aspect = aspect;
                                        store.XmlData = xmlHeader + modeldiff;
                                    }
                                }
                                // One commit stores the user record and all changed aspects
                                // together.
                                objectSpace.CommitChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
            }
        }
    }
}
