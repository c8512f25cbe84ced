// Stand-in for the framework: modules, module updaters and the model difference store.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Updating;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp
{
    public abstract class ModuleBase : Component
    {
        public XafApplication Application { get; private set; }
        public List<Type> RequiredModuleTypes { get; } = new List<Type>();
        public List<Type> AdditionalExportedTypes { get; } = new List<Type>();
        public string ModelDifferenceResourceName { get; set; } = "Model.DesignedDiffs";

        public virtual void Setup(XafApplication application) { Application = application; }

        /// <summary>The updaters of the module's assembly, found by their base class.</summary>
        public virtual IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) =>
            GetType().Assembly.GetTypes().Where(t => typeof(ModuleUpdater).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (ModuleUpdater)Activator.CreateInstance(t, objectSpace, versionFromDB)).ToList();

        public virtual void ExtendModelInterfaces(ModelInterfaceExtenders extenders) { }

        /// <summary>The business classes of the module's assembly: its persistent classes and its public non-persistent ones.</summary>
        protected virtual IEnumerable<Type> GetDeclaredExportedTypes() =>
            GetType().Assembly.GetTypes().Where(t => XPClassInfo.IsPersistentType(t)
                || t.IsPublic && !t.IsAbstract && XPClassInfo.IsPersistentTypeOrBase(t) && t.IsDefined(typeof(DevExpress.Xpo.NonPersistentAttribute), false));

        public IEnumerable<Type> GetExportedTypes() => GetDeclaredExportedTypes().Concat(AdditionalExportedTypes).Distinct();

        protected virtual IEnumerable<Type> GetDeclaredControllerTypes() =>
            GetType().Assembly.GetTypes().Where(t => typeof(Controller).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
                && t.IsPublic && t.GetConstructor(Type.EmptyTypes) != null);

        internal IEnumerable<Type> ControllerTypes => GetDeclaredControllerTypes();

        /// <summary>The list editors the module brings; a list view takes the default one for its object type.</summary>
        internal virtual IEnumerable<Type> ListEditorTypes => Type.EmptyTypes;
    }

    public abstract class ModelDifferenceStore
    {
        public virtual string Name => GetType().Name;
        public abstract void Load(ModelApplicationBase model);
        public virtual void SaveDifference(ModelApplicationBase model) { }
    }

    public class UserFriendlyException : Exception
    {
        public UserFriendlyException(string message) : base(message) { }
        public UserFriendlyException(Exception innerException) : base(innerException.Message, innerException) { }
    }
}

namespace DevExpress.ExpressApp.Updating
{
    public abstract class ModuleUpdater
    {
        public static readonly IEnumerable<ModuleUpdater> EmptyModuleUpdaters = new ModuleUpdater[0];

        protected ModuleUpdater(IObjectSpace objectSpace, Version currentDBVersion) { ObjectSpace = objectSpace; CurrentDBVersion = currentDBVersion; }

        public IObjectSpace ObjectSpace { get; }
        public Version CurrentDBVersion { get; }
        public virtual void UpdateDatabaseBeforeUpdateSchema() { }
        public virtual void UpdateDatabaseAfterUpdateSchema() { }
    }
}
