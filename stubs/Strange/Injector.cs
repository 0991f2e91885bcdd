// Stand-in for StrangeIoC (replacement written from the game's calls): the injection binder, strange.extensions.injector.
// The game's own attributes are recognised by their type names: Inject (name, canBeNull), PostConstruct (priority),
// Deconstruct, Construct and Name (constructor parameters).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope
    {
        SINGLE_CONTEXT,
        CROSS_CONTEXT,
    }

    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding To(Type type);
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToName(object name);
        IInjectionBinding CrossContext();
    }

    public interface IInjector
    {
        /// <summary>Fills the target's Inject members, then runs its PostConstruct methods.</summary>
        void Inject(object target);

        /// <summary>Runs the target's Deconstruct methods.</summary>
        void Uninject(object target);
    }

    public interface IInjectionBinder
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type type);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type type);
        object GetInstance(Type type, object name);
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionException : Exception
    {
        /// <summary>
        /// Only a message is kept here; StrangeIoC's InjectionException also takes an
        /// InjectionExceptionType and exposes it as its type property.
        /// </summary>
        public InjectionException(string message) : base(message) { }
    }

    /// <summary>
    /// One key (type and optional name) and what it gives: a value, one shared instance
    /// (ToSingleton) or a new instance of the concrete type on every request.
    /// </summary>
    public class InjectionBinding : IInjectionBinding
    {
        internal InjectionBinder Owner;
        internal readonly Type Key;
        internal object Name;
        internal Type Concrete;
        internal object Value;
        internal bool IsValue;
        internal bool IsSingleton;
        internal bool IsInjected;

        internal InjectionBinding(InjectionBinder owner, Type key)
        {
            Owner = owner;
            Key = key;
            Concrete = key;
        }

        public IInjectionBinding To<T>() { return To(typeof(T)); }

        public IInjectionBinding To(Type type)
        {
            Concrete = type;
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            Value = value;
            IsValue = true;
            IsSingleton = true;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            IsSingleton = true;
            return this;
        }

        public IInjectionBinding ToName(object name)
        {
            Owner.Remove(this);
            Name = name;
            Owner.Add(this);
            return this;
        }

        /// <summary>Moves the binding to the binder shared by every context.</summary>
        public IInjectionBinding CrossContext()
        {
            var shared = Owner.CrossContextBinder;
            if (shared != null)
            {
                Owner.Remove(this);
                Owner = shared;
                shared.Add(this);
            }
            return this;
        }
    }

    /// <summary>
    /// A context's bindings. A key it does not hold is looked up in CrossContextBinder, the
    /// binder of the cross-context bindings that every context shares.
    /// </summary>
    public class InjectionBinder : IInjectionBinder
    {
        private readonly Dictionary<(Type, object), InjectionBinding> _bindings = new Dictionary<(Type, object), InjectionBinding>();
        private readonly Injector _injector;

        public InjectionBinder()
        {
            _injector = new Injector(this);
        }

        public InjectionBinder CrossContextBinder { get; set; }

        public IInjector injector { get { return _injector; } }

        internal Injector Injector { get { return _injector; } }

        /// <summary>A new binding of the type to itself; it replaces an earlier one of the same key.</summary>
        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

        public IInjectionBinding Bind(Type type)
        {
            var binding = new InjectionBinding(this, type);
            Add(binding);
            return binding;
        }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }

        public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }

        public object GetInstance(Type type) { return GetInstance(type, null); }

        public object GetInstance(Type type, object name)
        {
            var binding = GetBinding(type, name);
            if (binding == null)
            {
                throw new InjectionException("No binding for " + type.FullName + (name != null ? " named " + name : ""));
            }
            return Resolve(binding);
        }

        internal InjectionBinding GetBinding(Type type, object name)
        {
            InjectionBinding binding;
            if (_bindings.TryGetValue((type, name), out binding))
            {
                return binding;
            }
            return CrossContextBinder != null && CrossContextBinder != this ? CrossContextBinder.GetBinding(type, name) : null;
        }

        /// <summary>The binding's object; a shared one is kept before it is injected, so cycles resolve.</summary>
        internal object Resolve(InjectionBinding binding)
        {
            if (!binding.IsValue && (!binding.IsSingleton || binding.Value == null))
            {
                var instance = _injector.Construct(binding.Concrete);
                if (!binding.IsSingleton)
                {
                    _injector.Inject(instance);
                    return instance;
                }
                binding.Value = instance;
            }
            if (!binding.IsInjected && binding.Value != null)
            {
                binding.IsInjected = true;
                _injector.Inject(binding.Value);
            }
            return binding.Value;
        }

        internal void Add(InjectionBinding binding)
        {
            // A second binding with the same type and name silently replaces the first one here.
            // StrangeIoC keeps the first binding and records a conflict unless that first binding
            // is weak, and it then throws on the next lookup.
            _bindings[(binding.Key, binding.Name)] = binding;
        }

        internal void Remove(InjectionBinding binding)
        {
            InjectionBinding current;
            if (_bindings.TryGetValue((binding.Key, binding.Name), out current) && current == binding)
            {
                _bindings.Remove((binding.Key, binding.Name));
            }
        }
    }

    /// <summary>Creates and injects objects from its binder's bindings.</summary>
    public class Injector : IInjector
    {
        private readonly InjectionBinder _binder;

        internal Injector(InjectionBinder binder)
        {
            _binder = binder;
        }

        public void Inject(object target)
        {
            Inject(target, null);
        }

        /// <summary>
        /// Like Inject, with extra values by type (a command's payload, a mediator's view): a member
        /// of exactly such a type gets it; one of a type that is not bound gets a value it can hold.
        /// </summary>
        internal void Inject(object target, IDictionary<Type, object> extras)
        {
            var info = TypeInjectionInfo.Of(target.GetType());
            foreach (var point in info.Points)
            {
                point.Set(target, Resolve(point.Type, point.Name, point.CanBeNull, extras, target.GetType()));
            }
            foreach (var method in info.PostConstructs)
            {
                Call(method, target, null);
            }
        }

        public void Uninject(object target)
        {
            foreach (var method in TypeInjectionInfo.Of(target.GetType()).Deconstructs)
            {
                Call(method, target, null);
            }
        }

        /// <summary>Runs the Construct-marked constructor, or the parameterless one, or the shortest.</summary>
        internal object Construct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new InjectionException("Cannot create " + type.FullName + ": bind it To a concrete type or ToValue");
            }
            var ctors = type.GetConstructors();
            var ctor = ctors.FirstOrDefault(c => TypeInjectionInfo.Find(c.GetCustomAttributes(false), "Construct") != null)
                ?? ctors.OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
            {
                return Activator.CreateInstance(type, true);
            }
            var args = ctor.GetParameters()
                .Select(p => Resolve(p.ParameterType, TypeInjectionInfo.Read(TypeInjectionInfo.Find(p.GetCustomAttributes(false), "Name"), "name"), false, null, type))
                .ToArray();
            try
            {
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private object Resolve(Type type, object name, bool canBeNull, IDictionary<Type, object> extras, Type targetType)
        {
            object value;
            if (name == null && extras != null && extras.TryGetValue(type, out value))
            {
                return value;
            }
            var binding = _binder.GetBinding(type, name);
            if (binding != null)
            {
                return _binder.Resolve(binding);
            }
            if (name == null && extras != null)
            {
                foreach (var extra in extras)
                {
                    if (type.IsAssignableFrom(extra.Key))
                    {
                        return extra.Value;
                    }
                }
            }
            if (canBeNull)
            {
                return null;
            }
            throw new InjectionException(targetType.FullName + " needs " + type.FullName + (name != null ? " named " + name : "") + ", which is not bound");
        }

        internal static void Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    /// <summary>A type's Inject members and PostConstruct/Deconstruct methods, found once.</summary>
    internal sealed class TypeInjectionInfo
    {
        internal sealed class Point
        {
            public Type Type;
            public object Name;
            public bool CanBeNull;
            public Action<object, object> Set;
        }

        private static readonly Dictionary<Type, TypeInjectionInfo> s_Cache = new Dictionary<Type, TypeInjectionInfo>();

        public readonly List<Point> Points = new List<Point>();
        public readonly List<MethodInfo> PostConstructs = new List<MethodInfo>();
        public readonly List<MethodInfo> Deconstructs = new List<MethodInfo>();

        public static TypeInjectionInfo Of(Type type)
        {
            TypeInjectionInfo info;
            if (!s_Cache.TryGetValue(type, out info))
            {
                info = new TypeInjectionInfo(type);
                s_Cache[type] = info;
            }
            return info;
        }

        /// <summary>The attribute whose type is named name or name + "Attribute".</summary>
        public static object Find(object[] attributes, string name)
        {
            return attributes.FirstOrDefault(a => a.GetType().Name == name || a.GetType().Name == name + "Attribute");
        }

        /// <summary>An attribute's public property or field, found by name whatever its case.</summary>
        public static object Read(object attribute, string member)
        {
            if (attribute == null)
            {
                return null;
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            var property = attribute.GetType().GetProperty(member, flags);
            if (property != null)
            {
                return property.GetValue(attribute);
            }
            var field = attribute.GetType().GetField(member, flags);
            return field != null ? field.GetValue(attribute) : null;
        }

        private TypeInjectionInfo(Type type)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var seenSetters = new HashSet<MethodInfo>();
            var seenMethods = new HashSet<MethodInfo>();
            var postConstructs = new List<KeyValuePair<int, MethodInfo>>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(flags))
                {
                    var inject = Find(field.GetCustomAttributes(false), "Inject");
                    if (inject != null)
                    {
                        Points.Add(NewPoint(field.FieldType, inject, field.SetValue));
                    }
                }
                foreach (var property in t.GetProperties(flags))
                {
                    var inject = Find(property.GetCustomAttributes(false), "Inject");
                    var setter = property.GetSetMethod(true);
                    if (inject != null && setter != null && seenSetters.Add(setter.GetBaseDefinition()))
                    {
                        Points.Add(NewPoint(property.PropertyType, inject, property.SetValue));
                    }
                }
                foreach (var method in t.GetMethods(flags))
                {
                    var attributes = method.GetCustomAttributes(false);
                    var post = Find(attributes, "PostConstruct");
                    var deconstruct = Find(attributes, "Deconstruct");
                    if ((post != null || deconstruct != null) && seenMethods.Add(method.GetBaseDefinition()))
                    {
                        if (post != null)
                        {
                            postConstructs.Add(new KeyValuePair<int, MethodInfo>(Convert.ToInt32(Read(post, "priority") ?? 0), method));
                        }
                        if (deconstruct != null)
                        {
                            Deconstructs.Add(method);
                        }
                    }
                }
            }
            // Base class methods first, then by priority.
            postConstructs.Reverse();
            PostConstructs.AddRange(postConstructs.OrderBy(p => p.Key).Select(p => p.Value));
        }

        private static Point NewPoint(Type type, object inject, Action<object, object> set)
        {
            return new Point
            {
                Type = type,
                Name = Read(inject, "name"),
                CanBeNull = Read(inject, "canBeNull") as bool? ?? false,
                Set = set,
            };
        }
    }

    /// <summary>Compares objects by reference (engine objects compare equal to null once destroyed).</summary>
    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();

        public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }

        public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
    }
}
