// Stand-in for Zenject (Extenject dependency injection): the container that binds, resolves, instantiates and injects.
namespace Zenject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.ExceptionServices;

    /// <summary>
    /// Resolving looks in this container, then in its parents. Of several matching bindings those with a condition
    /// win; more than one left is an error. An unbound IEnumerable, IList, List or array of T resolves every match
    /// of T. Objects are built with the constructor marked [Inject], else the only public one, else the one with the
    /// most parameters (any accessibility); then [Inject] fields and properties, then [Inject] methods, base class
    /// first. Extra arguments (WithArguments, factory parameters) fill the parameters and members of their type before
    /// the container does.
    /// </summary>
    public partial class DiContainer
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly DiContainer _parent;

        public DiContainer()
            : this(null)
        {
        }

        private DiContainer(DiContainer parent)
        {
            _parent = parent;
            Bind<DiContainer>().FromInstance(this);
        }

        public DiContainer CreateSubContainer() => new DiContainer(this);

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>() =>
            new ConcreteIdBinderGeneric<TContract>(Add(typeof(TContract)));

        public ConcreteIdBinderNonGeneric Bind<TContract1, TContract2>() =>
            new ConcreteIdBinderNonGeneric(Add(typeof(TContract1), typeof(TContract2)));

        public ConcreteIdBinderNonGeneric Bind(params Type[] contractTypes) => new ConcreteIdBinderNonGeneric(Add(contractTypes));

        public ConditionCopyNonLazyBinder BindInstance<TContract>(TContract instance) => Bind<TContract>().FromInstance(instance);

        /// <summary>Binds the factory; its Create builds a new TContract here, the argument filling a parameter of its type.</summary>
        public ConditionCopyNonLazyBinder BindFactory<TParam, TContract, TFactory>()
            where TFactory : PlaceholderFactory<TParam, TContract> => Bind<TFactory>().AsCached();

        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract));

        public object Resolve(Type contractType) => Resolve(Request(contractType, null, false));

        public TContract Instantiate<TContract>(IEnumerable<object> extraArgs = null) =>
            (TContract)Instantiate(typeof(TContract), extraArgs);

        public object Instantiate(Type concreteType, IEnumerable<object> extraArgs = null) =>
            Instantiate(concreteType, null, Arguments.Of(extraArgs));

        public void Inject(object injectable, IEnumerable<object> extraArgs = null)
        {
            var arguments = Arguments.Of(extraArgs);
            InjectMembers(injectable, null, arguments);
            arguments.CheckUsed(injectable.GetType());
        }

        /// <summary>Creates what the NonLazy bindings of this container give (the installers are done).</summary>
        public void ResolveRoots()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
            {
                binding.Provide(Request(binding.Contracts[0], binding.Id, false));
            }
        }

        internal object Resolve(InjectContext context)
        {
            var binding = FindSingle(context);
            if (binding != null) return binding.ProvideSingle(context);

            var elementType = ElementType(context.MemberType);
            if (elementType != null)
            {
                var items = ResolveAll(context.SubContext(elementType, context.Identifier, context.ParentContext));
                var array = Array.CreateInstance(elementType, items.Count);
                for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return context.MemberType.IsArray ? array : Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType), array);
            }

            if (context.Optional) return null;
            throw new ZenjectException($"Unable to resolve {context}.");
        }

        internal List<object> ResolveAll(InjectContext context)
        {
            var items = new List<object>();
            for (var container = this; container != null; container = container._parent)
            {
                foreach (var binding in container._bindings.Where(b => b.Matches(context)).ToList())
                {
                    items.AddRange(binding.Provide(context).Where(context.Fits));
                }
            }

            return items;
        }

        internal object Instantiate(Type type, InjectContext parent, Arguments arguments)
        {
            if (type.IsAbstract || type.IsInterface) throw new ZenjectException($"Cannot instantiate {type.Name} ({parent}).");

            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute))) ??
                              (constructors.Count(c => c.IsPublic) == 1 ? constructors.First(c => c.IsPublic) : null) ??
                              constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            object instance;
            // When a constructor throws, this stub rethrows that exception itself, while Zenject's
            // Instantiate wraps it in a ZenjectException saying an error occurred while
            // instantiating the type.
            try
            {
                instance = constructor == null
                    ? Activator.CreateInstance(type)
                    : constructor.Invoke(ResolveParameters(constructor, type, parent, arguments));
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }

            InjectMembers(instance, parent, arguments);
            arguments.CheckUsed(type);
            return instance;
        }

        private void InjectMembers(object instance, InjectContext parent, Arguments arguments)
        {
            var type = instance.GetType();
            var hierarchy = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) hierarchy.Insert(0, t);

            foreach (var t in hierarchy)
            {
                foreach (var field in t.GetFields(Declared))
                {
                    var inject = field.GetCustomAttribute<InjectAttribute>();
                    if (inject != null) field.SetValue(instance, ResolveMember(field.FieldType, inject, type, parent, arguments));
                }

                foreach (var property in t.GetProperties(Declared))
                {
                    var inject = property.GetCustomAttribute<InjectAttribute>();
                    if (inject != null) property.SetValue(instance, ResolveMember(property.PropertyType, inject, type, parent, arguments));
                }
            }

            foreach (var method in hierarchy.SelectMany(t => t.GetMethods(Declared)).Where(m => m.IsDefined(typeof(InjectAttribute))))
            {
                try
                {
                    method.Invoke(instance, ResolveParameters(method, type, parent, arguments));
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private object[] ResolveParameters(MethodBase method, Type type, InjectContext parent, Arguments arguments) =>
            method.GetParameters().Select(p =>
            {
                var inject = p.GetCustomAttribute<InjectAttribute>();
                var value = ResolveMember(p.ParameterType, inject, type, parent, arguments, p.HasDefaultValue);
                return value == null && p.HasDefaultValue ? p.DefaultValue : value;
            }).ToArray();

        private object ResolveMember(
            Type memberType, InjectAttribute inject, Type objectType, InjectContext parent, Arguments arguments, bool optional = false)
        {
            if (arguments.TryTake(memberType, out var argument)) return argument;

            return Resolve(new InjectContext
            {
                Container = this,
                ObjectType = objectType,
                ParentContext = parent,
                MemberType = memberType,
                Identifier = inject?.Id,
                Optional = optional || (inject?.Optional ?? false),
            });
        }

        private Binding FindSingle(InjectContext context)
        {
            for (var container = this; container != null; container = container._parent)
            {
                var matches = container._bindings.Where(b => b.Matches(context)).ToList();
                if (matches.Count > 1 && matches.Any(b => b.Condition != null)) matches.RemoveAll(b => b.Condition == null);
                if (matches.Count > 1) throw new ZenjectException($"Found {matches.Count} bindings for {context}.");
                if (matches.Count == 1) return matches[0];
            }

            return null;
        }

        private InjectContext Request(Type type, object identifier, bool optional) =>
            new InjectContext { Container = this, MemberType = type, Identifier = identifier, Optional = optional };

        private Binding Add(params Type[] contracts)
        {
            var binding = new Binding(this, contracts);
            _bindings.Add(binding);
            return binding;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (!type.IsGenericType) return null;
            var definition = type.GetGenericTypeDefinition();
            return definition == typeof(IEnumerable<>) || definition == typeof(IList<>) || definition == typeof(List<>)
                ? type.GetGenericArguments()[0]
                : null;
        }
    }

    /// <summary>Values handed to a constructor or member by type, each used once.</summary>
    internal sealed class Arguments
    {
        private readonly List<(Type Type, object Value)> _items;

        private Arguments(List<(Type, object)> items) => _items = items;

        internal static Arguments Of(IEnumerable<object> values) =>
            new Arguments(values?.Select(v => (v?.GetType(), v)).ToList() ?? new List<(Type, object)>());

        internal static Arguments Typed(Type type, object value) => new Arguments(new List<(Type, object)> { (type, value) });

        internal bool TryTake(Type type, out object value)
        {
            // A null extra argument has no type, so here it fills the first reference-type
            // parameter or member it meets. Zenject instead refuses null values in an untyped
            // argument list, because it cannot tell their type.
            var index = _items.FindIndex(i => i.Type == null ? !type.IsValueType : type.IsAssignableFrom(i.Type));
            value = index < 0 ? null : _items[index].Value;
            if (index >= 0) _items.RemoveAt(index);
            return index >= 0;
        }

        internal void CheckUsed(Type type)
        {
            if (_items.Count > 0)
            {
                throw new ZenjectException(
                    $"Arguments not used by {type.Name}: {string.Join(", ", _items.Select(i => i.Type?.Name ?? "null"))}.");
            }
        }
    }
}
