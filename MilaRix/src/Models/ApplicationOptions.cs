/*
 * Persistent base for option groups in which each concrete subclass has one stored record,
 * identified by the TypeName column holding that subclass's full name. The GetInstance overloads
 * look the record up in the caller's object space or session. If it is absent, they create and
 * commit it in a separate object space and then load it back into the caller's context. Saving any
 * options record raises the static ApplicationOptionsUpdated event.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using System;

namespace MilaRix.Models
{
    [ImageName("Options")]
    public abstract class ApplicationOptions : BaseObject
    {
        public ApplicationOptions(Session session) : base(session) { }

        public static event EventHandler ApplicationOptionsUpdated;

        public static ApplicationOptions GetInstance(IObjectSpace space, Type type)
        {
            ApplicationOptions options = space.FindObject(type, new BinaryOperator("TypeName", type.FullName)) as ApplicationOptions;
            if (options == null)
            {
                // The record is created in its own object space, so the caller's pending changes
                // are not committed along with it; when no user is authenticated, an updating
                // object space from the provider is used instead.
                IObjectSpace tSpace = AppHelper.Application.Security.IsAuthenticated ? AppHelper.Application.CreateObjectSpace() : AppHelper.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false);
                var grp = tSpace.CreateObject(type) as ApplicationOptions;
                grp.Save();
                tSpace.CommitChanges();
                // The committed object is reloaded into the caller's space, so the returned
                // instance belongs to that space rather than to the temporary one.
                options = space.GetObject<ApplicationOptions>(grp);
            }
            return options;
        }

        public static ApplicationOptions GetInstance(Session session, Type type)
        {
            ApplicationOptions options = session.FindObject(type, new BinaryOperator("TypeName", type.FullName)) as ApplicationOptions;
            if (options == null)
            {
                IObjectSpace tSpace = AppHelper.Application.Security.IsAuthenticated ? AppHelper.Application.CreateObjectSpace() : AppHelper.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false);
                var grp = tSpace.CreateObject(type) as ApplicationOptions;
                grp.Save();
                tSpace.CommitChanges();
                // This does the same reload as the object-space overload, but fetches the record
                // by its Oid key into the given session.
                options = session.GetObjectByKey(type, grp.Oid) as ApplicationOptions;
            }
            return options;
        }

        protected override void OnSaved()
        {
            base.OnSaved();
            FireChangeEvent();
        }

        /// <summary>
        /// The sender is null, so handlers learn only that some options record was saved, not which
        /// one.
        /// </summary>
        public static void FireChangeEvent()
        {
            if (ApplicationOptionsUpdated != null)
            {
                ApplicationOptionsUpdated(null, EventArgs.Empty);
            }
        }

        public static  T GetInstance<T>(IObjectSpace space)
        {
            Type type = typeof(T);
            var options = ApplicationOptions.GetInstance(space, type);
            return (T)Convert.ChangeType(options, type);
        }

        public static T GetInstance<T>(Session session)
        {
            Type type = typeof(T);
            var options = ApplicationOptions.GetInstance(session, type);
            return (T)Convert.ChangeType(options, type);
        }

        /// <summary>
        /// Read-only but persisted: XPO writes the runtime type's full name when saving, and
        /// GetInstance searches for exactly that value.
        /// </summary>
        [Persistent]
        [System.ComponentModel.Browsable(false)]
        public string TypeName
        {
            get { return this.GetType().FullName; }
        }
    }
}
