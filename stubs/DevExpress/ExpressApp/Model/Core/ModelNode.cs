// Stand-in for the framework: model nodes as property bags. A node answers to its node interface and
// to the extension interfaces registered for it through a class generated at run time; values set
// after the model is built are the user's differences, which can be written to XML and read back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Model.Core
{
    public class ModelNode : IModelNode, IEnumerable<IModelNode>
    {
        internal readonly Dictionary<string, object> Generated = new Dictionary<string, object>();
        internal readonly Dictionary<string, object> Differences = new Dictionary<string, object>();
        internal readonly List<ModelNode> Nodes = new List<ModelNode>();
        internal readonly Dictionary<string, ModelNode> ChildNodes = new Dictionary<string, ModelNode>();
        internal Type NodeType;
        internal bool IsNew;
        internal ModelApplicationBase App;
        ModelNode parent;

        public string Id { get => Convert.ToString(GetValue<string>("Id")); set => Generated["Id"] = value; }
        public IModelNode Parent => parent;
        public IModelNode Root => App;
        public IModelApplication Application => (IModelApplication)App;
        public int NodeCount { get { EnsureNodes(); return Nodes.Count; } }
        public int? Index { get => GetValue<int?>("Index"); set => SetValue("Index", value); }
        public IModelNode GetNode(int index) { EnsureNodes(); return Nodes[index]; }
        public IModelNode GetNode(string id) { EnsureNodes(); return Nodes.FirstOrDefault(n => n.Id == id); }
        public IEnumerator<IModelNode> GetEnumerator() { EnsureNodes(); return Nodes.Cast<IModelNode>().ToList().GetEnumerator(); }

        /// <summary>Fills the child nodes that come from the program's types, when first read.</summary>
        protected virtual void EnsureNodes() { }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        protected bool IsGenerating => App == null || App.Generating;

        public virtual TValue GetValue<TValue>(string name)
        {
            if (Differences.TryGetValue(name, out var value) || Generated.TryGetValue(name, out value)) return (TValue)ReflectionHelper.ConvertTo(value, typeof(TValue));
            value = GetDefault(name);
            if (value == null) value = FindProperty(name)?.GetCustomAttribute<DefaultValueAttribute>()?.Value;
            return value == null ? default(TValue) : (TValue)ReflectionHelper.ConvertTo(value, typeof(TValue));
        }

        public virtual void SetValue<TValue>(string name, TValue value)
        {
            if (IsGenerating) Generated[name] = value; else Differences[name] = value;
        }

        /// <summary>A value that comes from the program's types rather than being set.</summary>
        protected virtual object GetDefault(string name) => null;

        protected TNode GetChild<TNode>(string name) where TNode : IModelNode
        {
            if (!ChildNodes.TryGetValue(name, out var child))
            {
                child = Create(typeof(TNode), name, this, App);
                ChildNodes[name] = child;
            }
            return (TNode)(object)child;
        }

        public TNode AddNode<TNode>() where TNode : IModelNode => AddNode<TNode>(null);

        public virtual TNode AddNode<TNode>(string id) where TNode : IModelNode => (TNode)(object)AddNode(typeof(TNode), id ?? typeof(TNode).Name.Substring(6) + Nodes.Count);

        internal ModelNode AddNode(Type nodeType, string id)
        {
            var node = Create(nodeType, id, this, App);
            node.IsNew = App != null && !App.Generating;
            Nodes.Add(node);
            return node;
        }

        public void Remove() => parent?.Nodes.Remove(this);

        /// <summary>A copy of this node under another id beside it.</summary>
        public ModelNode Clone(string id)
        {
            var copy = CopyTo(parent, id);
            parent.Nodes.Add(copy);
            copy.IsNew = true;
            return copy;
        }

        ModelNode CopyTo(ModelNode newParent, string id)
        {
            var copy = Create(NodeType, id, newParent, App);
            foreach (var v in Generated.Where(v => v.Key != "Id")) copy.Generated[v.Key] = v.Value;
            foreach (var v in Differences) copy.Differences[v.Key] = v.Value;
            foreach (var c in ChildNodes) copy.ChildNodes[c.Key] = c.Value.CopyTo(copy, c.Key);
            foreach (var n in Nodes) copy.Nodes.Add(n.CopyTo(copy, n.Id));
            return copy;
        }

        /// <summary>Drops the user's differences here and below.</summary>
        public void Undo()
        {
            Differences.Clear();
            Nodes.RemoveAll(n => n.IsNew);
            foreach (var n in Nodes.Concat(ChildNodes.Values)) n.Undo();
        }

        internal bool HasDifferences => IsNew || Differences.Count > 0 || Nodes.Concat(ChildNodes.Values).Any(n => n.HasDifferences);

        internal PropertyInfo FindProperty(string name) =>
            NodeType == null ? null : new[] { NodeType }.Concat(NodeType.GetInterfaces()).Concat(GetType().GetInterfaces())
                .Select(i => i.GetProperty(name)).FirstOrDefault(p => p != null);

        public override string ToString() => Id;

        // ---- node classes generated for node interfaces ----

        static readonly Dictionary<string, Type> generatedTypes = new Dictionary<string, Type>();
        static ModuleBuilder module;

        internal static ModelNode Create(Type nodeType, string id, ModelNode parent, ModelApplicationBase app)
        {
            var interfaces = new List<Type> { nodeType };
            if (app != null)
                interfaces.AddRange(app.Extenders.Where(e => e.Key.IsAssignableFrom(nodeType)).Select(e => e.Value));
            var node = (ModelNode)Activator.CreateInstance(GetNodeClass(BaseClassFor(nodeType), interfaces.Distinct().ToArray()));
            node.NodeType = nodeType;
            node.parent = parent;
            node.App = app ?? node as ModelApplicationBase;
            if (id != null) node.Generated["Id"] = id;
            return node;
        }

        static Type BaseClassFor(Type nodeType)
        {
            if (typeof(IModelApplication).IsAssignableFrom(nodeType)) return typeof(ModelApplicationBase);
            if (typeof(IModelViews).IsAssignableFrom(nodeType)) return typeof(ModelViewsNode);
            if (typeof(IModelBOModel).IsAssignableFrom(nodeType)) return typeof(ModelBOModelNode);
            if (typeof(IModelClass).IsAssignableFrom(nodeType)) return typeof(ModelClassNode);
            if (typeof(IModelMembers).IsAssignableFrom(nodeType)) return typeof(ModelMembersNode);
            if (typeof(IModelMember).IsAssignableFrom(nodeType)) return typeof(ModelMemberNode);
            if (typeof(IModelObjectView).IsAssignableFrom(nodeType)) return typeof(ModelObjectViewNode);
            var list = new[] { nodeType }.Concat(nodeType.GetInterfaces())
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IModelList<>));
            return list != null ? typeof(ModelListNode<>).MakeGenericType(list.GetGenericArguments()) : typeof(ModelNode);
        }

        internal static Type GetNodeClass(Type baseType, Type[] interfaces)
        {
            string key = baseType.FullName + "|" + string.Join("|", interfaces.Select(i => i.AssemblyQualifiedName));
            lock (generatedTypes)
            {
                if (generatedTypes.TryGetValue(key, out var type)) return type;
                if (module == null)
                    module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ModelNodes"), AssemblyBuilderAccess.Run).DefineDynamicModule("ModelNodes");
                var builder = module.DefineType("ModelNode" + generatedTypes.Count, TypeAttributes.Public | TypeAttributes.Class, baseType, interfaces);
                builder.DefineDefaultConstructor(MethodAttributes.Public);
                var implemented = new HashSet<Type>(baseType.GetInterfaces());
                foreach (var iface in interfaces.Concat(interfaces.SelectMany(i => i.GetInterfaces())).Distinct().Where(i => !implemented.Contains(i)))
                    foreach (var property in iface.GetProperties().Where(p => p.GetIndexParameters().Length == 0))
                        Implement(builder, iface, property, baseType);
                type = builder.CreateType();
                generatedTypes[key] = type;
                return type;
            }
        }

        static void Implement(TypeBuilder builder, Type iface, PropertyInfo property, Type baseType)
        {
            const MethodAttributes attributes = MethodAttributes.Private | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.SpecialName;
            string prefix = iface.FullName + ".";
            bool child = typeof(IModelNode).IsAssignableFrom(property.PropertyType) && !property.CanWrite;
            var getter = builder.DefineMethod(prefix + "get_" + property.Name, attributes, property.PropertyType, Type.EmptyTypes);
            var il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldstr, property.Name);
            var read = child ? typeof(ModelNode).GetMethod("GetChild", BindingFlags.Instance | BindingFlags.NonPublic) : baseType.GetMethod("GetValue");
            il.Emit(OpCodes.Callvirt, read.MakeGenericMethod(property.PropertyType));
            il.Emit(OpCodes.Ret);
            builder.DefineMethodOverride(getter, property.GetGetMethod());
            if (property.CanWrite)
            {
                var setter = builder.DefineMethod(prefix + "set_" + property.Name, attributes, null, new[] { property.PropertyType });
                il = setter.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldstr, property.Name);
                il.Emit(OpCodes.Ldarg_1);
                il.Emit(OpCodes.Callvirt, baseType.GetMethod("SetValue").MakeGenericMethod(property.PropertyType));
                il.Emit(OpCodes.Ret);
                builder.DefineMethodOverride(setter, property.GetSetMethod());
            }
        }

        // ---- differences as XML ----

        internal XElement WriteDifferences(string name)
        {
            var element = new XElement(name);
            if (IsNew) element.Add(new XAttribute("NodeType", NodeType.FullName), new XAttribute("Id", Id ?? ""));
            else if (Generated.ContainsKey("Id")) element.Add(new XAttribute("Id", Id));
            var values = IsNew ? Generated.Where(v => v.Key != "Id").Concat(Differences) : Differences;
            foreach (var v in values) if (v.Value != null) element.Add(new XAttribute(v.Key, ToText(v.Value)));
            foreach (var c in ChildNodes.Where(c => c.Value.HasDifferences)) element.Add(c.Value.WriteDifferences(c.Key));
            foreach (var n in Nodes.Where(n => n.HasDifferences)) element.Add(n.WriteDifferences("Node"));
            return element;
        }

        internal void ReadDifferences(XElement element)
        {
            foreach (var attribute in element.Attributes().Where(a => a.Name != "Id" && a.Name != "NodeType"))
            {
                var type = FindProperty(attribute.Name.LocalName)?.PropertyType ?? typeof(string);
                (IsGenerating ? Generated : Differences)[attribute.Name.LocalName] = FromText(attribute.Value, type);
            }
            foreach (var child in element.Elements())
            {
                ModelNode node;
                if (child.Name == "Node")
                {
                    string id = (string)child.Attribute("Id");
                    // A view of a business class is made when first asked for, so the views' list is asked by id.
                    node = (ModelNode)(this is ModelViewsNode views ? views[id] : GetNode(id));
                    if (node == null && child.Attribute("NodeType") != null)
                    {
                        node = AddNode(ReflectionHelper.GetType((string)child.Attribute("NodeType")), id);
                        node.IsNew = !IsGenerating;
                    }
                }
                else
                {
                    var property = FindProperty(child.Name.LocalName);
                    node = property == null ? null : (ModelNode)typeof(ModelNode).GetMethod("GetChild", BindingFlags.Instance | BindingFlags.NonPublic)
                        .MakeGenericMethod(property.PropertyType).Invoke(this, new object[] { child.Name.LocalName });
                }
                node?.ReadDifferences(child);
            }
        }

        static string ToText(object value)
        {
            if (value is ModelNode node) return node.Id;
            if (value is Type type) return type.AssemblyQualifiedName;
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        object FromText(string text, Type type)
        {
            if (typeof(IModelView).IsAssignableFrom(type)) return App.Views[text];
            if (typeof(IModelClass).IsAssignableFrom(type)) return App.BOModel.FirstOrDefault(c => c.Name == text);
            if (type == typeof(Type)) return Type.GetType(text, false);
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return TypeDescriptor.GetConverter(target).ConvertFromInvariantString(text);
        }
    }

    public class ModelListNode<T> : ModelNode, IModelList<T> where T : IModelNode
    {
        public virtual T this[string id] => (T)GetNode(id);
        public T this[int index] => (T)GetNode(index);
        public int Count => NodeCount;
        public void ClearNodes() { EnsureNodes(); Nodes.Clear(); }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() { EnsureNodes(); return Nodes.Cast<T>().ToList().GetEnumerator(); }
    }

    public class ModelApplicationBase : ModelNode
    {
        internal readonly List<KeyValuePair<Type, Type>> Extenders = new List<KeyValuePair<Type, Type>>();
        internal bool Generating = true;
        internal IEnumerable<Type> BusinessTypes = Type.EmptyTypes;
        /// <summary>The property editor each module registers as the default for a member type.</summary>
        internal readonly Dictionary<Type, Type> DefaultPropertyEditors = new Dictionary<Type, Type>();

        public IModelViews Views => GetChild<IModelViews>("Views");
        public IModelBOModel BOModel => GetChild<IModelBOModel>("BOModel");
        /// <summary>
        /// This stub always reports a single aspect, and GetAspect gives the same value for any
        /// index, whereas XAF keeps a separate layer of differences for each language aspect.
        /// </summary>
        public int AspectCount => 1;
        public string CurrentAspect => "";
        public string GetAspect(int index) => "";

        /// <summary>Builds the model of an application whose modules added these extensions and types.</summary>
        public static ModelApplicationBase CreateApplicationModel(ModelInterfaceExtenders extenders, IEnumerable<Type> businessTypes)
        {
            var interfaces = new[] { typeof(IModelApplication) }.Concat(extenders.Items.Where(e => e.Key.IsAssignableFrom(typeof(IModelApplication))).Select(e => e.Value));
            var app = (ModelApplicationBase)Activator.CreateInstance(GetNodeClass(typeof(ModelApplicationBase), interfaces.Distinct().ToArray()));
            app.Extenders.AddRange(extenders.Items);
            app.NodeType = typeof(IModelApplication);
            app.App = app;
            app.BusinessTypes = businessTypes.ToList();
            app.Generating = false;
            return app;
        }
    }

    public class ModelViewsNode : ModelListNode<IModelView>
    {
        /// <summary>A view of a business class is made when first asked for: Class_ListView, Class_LookupListView, Class_DetailView, Class_Collection_ListView.</summary>
        public override IModelView this[string id]
        {
            get
            {
                // Views here exist only once they are asked for by id, so enumerating or counting
                // the Views node lists just those already made; XAF instead generates list, lookup
                // and detail views for every business class when it builds the model.
                var existing = (IModelView)GetNode(id);
                if (existing != null || id == null) return existing;
                int last = id.LastIndexOf('_');
                if (last < 0) return null;
                string kind = id.Substring(last + 1), rest = id.Substring(0, last);
                if (kind != "ListView" && kind != "LookupListView" && kind != "DetailView") return null;
                // Class names may hold '_' themselves: the whole rest is tried as a class first, then Class_Collection splits.
                var modelClass = FindClass(rest);
                Type elementType = modelClass?.Type;
                for (int i = rest.IndexOf('_'); elementType == null && i > 0; i = rest.IndexOf('_', i + 1))
                {
                    modelClass = FindClass(rest.Substring(0, i));
                    elementType = modelClass?.TypeInfo.FindMember(rest.Substring(i + 1))?.ListElementType;
                }
                if (elementType == null) return null;
                bool wasGenerating = App.Generating;
                App.Generating = true;
                var node = (IModelObjectView)AddNode(kind == "DetailView" ? typeof(IModelDetailView) : typeof(IModelListView), id);
                node.ModelClass = App.BOModel.GetClass(elementType);
                node.Caption = node.ModelClass?.Caption;
                App.Generating = wasGenerating;
                return node;
            }
        }

        ModelClassNode FindClass(string name) => (ModelClassNode)App.BOModel.FirstOrDefault(c => c.Name == name);
    }

    public class ModelBOModelNode : ModelListNode<IModelClass>, IModelBOModel
    {
        bool filled;

        protected override void EnsureNodes()
        {
            if (filled) return;
            filled = true;
            bool wasGenerating = App.Generating;
            App.Generating = true;
            foreach (var type in App.BusinessTypes) AddNode(typeof(IModelClass), type.FullName);
            App.Generating = wasGenerating;
        }

        public IModelClass GetClass(Type type)
        {
            EnsureNodes();
            if (type == null) return null;
            var node = (IModelClass)GetNode(type.FullName);
            if (node != null) return node;
            bool wasGenerating = App.Generating;
            App.Generating = true;
            node = (IModelClass)AddNode(typeof(IModelClass), type.FullName);
            App.Generating = wasGenerating;
            return node;
        }
    }

    public class ModelClassNode : ModelNode
    {
        internal Type Type => ReflectionHelper.GetType(Id);
        public ITypeInfo TypeInfo => XafTypesInfo.Instance.FindTypeInfo(Type);

        protected override object GetDefault(string name)
        {
            switch (name)
            {
                case "Name": return Type?.Name;
                case "Caption": return Type == null ? null : DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(Type.FullName);
                case "TypeInfo": return TypeInfo;
                case "KeyProperty": return TypeInfo?.KeyMember?.Name;
                case "DefaultProperty": return Type?.GetCustomAttribute<DefaultPropertyAttribute>(true)?.Name;
                case "DefaultListView": return App.Views[Type?.Name + "_ListView"];
                case "DefaultLookupListView": return App.Views[Type?.Name + "_LookupListView"];
                case "DefaultDetailView": return App.Views[Type?.Name + "_DetailView"];
                default: return null;
            }
        }
    }

    public class ModelMembersNode : ModelListNode<IModelMember>
    {
        bool filled;

        protected override void EnsureNodes()
        {
            if (filled || !(Parent is ModelClassNode owner) || owner.TypeInfo == null) return;
            filled = true;
            bool wasGenerating = App.Generating;
            App.Generating = true;
            var members = Id == "OwnMembers" ? owner.TypeInfo.OwnMembers : owner.TypeInfo.Members;
            foreach (var member in members) AddNode(typeof(IModelMember), member.Name);
            App.Generating = wasGenerating;
        }
    }

    public class ModelMemberNode : ModelNode
    {
        IMemberInfo MemberInfo => ((ModelClassNode)Parent?.Parent)?.TypeInfo?.FindMember(Id);

        protected override object GetDefault(string name)
        {
            switch (name)
            {
                case "Name": return Id;
                case "Caption": return DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(object), Id);
                case "Type": return MemberInfo?.MemberType;
                case "MemberInfo": return MemberInfo;
                case "PropertyEditorType":
                    // The editor that the member's ModelDefault names comes first.
                    var named = MemberInfo?.Owner.Type.GetProperties().Where(p => p.Name == Id).SelectMany(p => p.GetCustomAttributes<ModelDefaultAttribute>(true)).FirstOrDefault(a => a.PropertyName == name);
                    if (named != null) return ReflectionHelper.GetType(named.PropertyValue);
                    return MemberInfo == null ? null : App.DefaultPropertyEditors.TryGetValue(MemberInfo.MemberType, out var editor) ? editor : null;
                default: return null;
            }
        }
    }

    public class ModelObjectViewNode : ModelNode
    {
        protected override object GetDefault(string name) => name == "AllowEdit" ? !(this is IModelListView) : name == "AllowNew" || name == "AllowDelete" ? (object)true : null;
    }

    public class ModelXmlWriter
    {
        /// <summary>
        /// The aspectIndex argument is ignored in this stub: all differences are written as one
        /// Application element, whereas XAF writes only the differences of the given aspect.
        /// </summary>
        public string WriteToString(ModelApplicationBase model, int aspectIndex) => model.WriteDifferences("Application").ToString();
    }

    public class ModelXmlReader
    {
        /// <summary>Reads a module's own differences (its embedded .xafml) into the model as part of what the modules generate.</summary>
        internal static void ReadModuleDifferences(ModelApplicationBase model, ModuleBase module)
        {
            var assembly = module.GetType().Assembly;
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(module.ModelDifferenceResourceName + ".xafml"));
            if (name == null) return;
            using (var reader = new System.IO.StreamReader(assembly.GetManifestResourceStream(name)))
            {
                model.Generating = true;
                new ModelXmlReader().ReadFromString(model, "", reader.ReadToEnd());
                model.Generating = false;
            }
        }


        /// <summary>
        /// The aspect argument is ignored in this stub, and everything read goes into the model's
        /// single layer, whereas XAF reads the differences into the aspect it is given.
        /// </summary>
        public void ReadFromString(ModelApplicationBase model, string aspect, string xml)
        {
            if (string.IsNullOrWhiteSpace(xml)) return;
            model.ReadDifferences(XElement.Parse(xml.Trim()));
        }
    }
}
