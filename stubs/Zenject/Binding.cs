// Stand-in for Zenject (Extenject dependency injection): bindings and the fluent binders the installers use.
namespace Zenject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal enum Scope
    {
        Transient,
        Cached,
    }

    /// <summary>
    /// One Bind statement: its contracts and id, its concrete types (To; by default the contract asked for), where
    /// instances come from (new by default), their scope and its condition. AsSingle and AsCached both keep the
    /// instances of the statement, shared by all its contracts.
    /// </summary>
    internal sealed class Binding
    {
        private List<object> _cache;
        private bool _providing;

        internal Binding(DiContainer container, Type[] contracts)
        {
            Container = container;
            Contracts = contracts;
        }

        internal DiContainer Container { get; }

        internal Type[] Contracts { get; }

        internal object Id { get; set; }

        internal Type[] Concretes { get; set; } = Type.EmptyTypes;

        internal Func<InjectContext, IEnumerable<object>> Source { get; set; }

        internal Scope Scope { get; set; }

        internal object[] Arguments { get; set; }

        internal Func<InjectContext, bool> Condition { get; set; }

        internal bool NonLazy { get; set; }

        internal bool Matches(InjectContext context) =>
            Contracts.Contains(context.MemberType) && Equals(Id, context.Identifier) && (Condition?.Invoke(context) ?? true);

        internal IEnumerable<Type> ConcretesFor(InjectContext context) =>
            Concretes.Length > 0 ? Concretes : new[] { context.MemberType };

        internal object ProvideSingle(InjectContext context)
        {
            var instances = Provide(context).Where(context.Fits).ToList();
            if (instances.Count != 1) throw new ZenjectException($"Binding gives {instances.Count} instances for {context}.");
            return instances[0];
        }

        internal List<object> Provide(InjectContext context)
        {
            if (_cache != null) return _cache;
            if (_providing) throw new ZenjectException($"Circular dependency: {context}.");

            _providing = true;
            try
            {
                var instances = (Source?.Invoke(context) ??
                                 ConcretesFor(context).Select(t => Container.Instantiate(t, context, Zenject.Arguments.Of(Arguments))))
                    .ToList();
                if (Scope == Scope.Cached) _cache = instances;
                return instances;
            }
            finally
            {
                _providing = false;
            }
        }

        internal object ResolveHere(InjectContext context, Type type, object identifier)
        {
            var request = context.SubContext(type, identifier, context);
            request.Container = Container;
            return Container.Resolve(request);
        }
    }

    public partial class ConditionCopyNonLazyBinder
    {
        internal ConditionCopyNonLazyBinder(Binding binding) => Binding = binding;

        internal Binding Binding { get; }

        public ConditionCopyNonLazyBinder To(params Type[] concreteTypes)
        {
            var wrong = concreteTypes.FirstOrDefault(t => Binding.Contracts.Any(c => !c.IsAssignableFrom(t)));
            if (wrong != null) throw new ZenjectException($"{wrong.Name} does not derive from every one of {string.Join(", ", Binding.Contracts.Select(c => c.Name))}.");
            Binding.Concretes = concreteTypes;
            return this;
        }

        /// <summary>Resolves the concrete type (or the contract asked for) from the container instead of building it.</summary>
        public ConditionCopyNonLazyBinder FromResolve(object subIdentifier = null)
        {
            Binding.Source = context => Binding.ConcretesFor(context).Select(t => Binding.ResolveHere(context, t, subIdentifier));
            return this;
        }

        /// <summary>The hook for sources the container cannot build itself (scene objects, prefabs).</summary>
        public ConditionCopyNonLazyBinder FromMethodMultiple(Func<InjectContext, IEnumerable<object>> method)
        {
            Binding.Source = method ?? throw new ArgumentNullException(nameof(method));
            return this;
        }

        /// <summary>
        /// Same as AsCached in this stub: no check is made that the concrete type has no other
        /// binding in the container, whereas Zenject's AsSingle can throw when there is one.
        /// </summary>
        public ConditionCopyNonLazyBinder AsSingle() => WithScope(Scope.Cached);

        public ConditionCopyNonLazyBinder AsCached() => WithScope(Scope.Cached);

        public ConditionCopyNonLazyBinder AsTransient() => WithScope(Scope.Transient);

        public ConditionCopyNonLazyBinder WithArguments(params object[] arguments)
        {
            Binding.Arguments = arguments;
            return this;
        }

        /// <summary>Adds a condition on the request; every condition given must hold.</summary>
        public ConditionCopyNonLazyBinder When(Func<InjectContext, bool> condition)
        {
            var previous = Binding.Condition;
            Binding.Condition = previous == null ? condition : context => previous(context) && condition(context);
            return this;
        }

        public ConditionCopyNonLazyBinder WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));

        public ConditionCopyNonLazyBinder WhenInjectedInto(params Type[] targets) =>
            When(context => context.ObjectType != null && targets.Any(t => t.IsAssignableFrom(context.ObjectType)));

        public ConditionCopyNonLazyBinder WhenNotInjectedInto<T>() =>
            When(context => context.ObjectType == null || !typeof(T).IsAssignableFrom(context.ObjectType));

        /// <summary>Created by <see cref="DiContainer.ResolveRoots"/> once the installers are done.</summary>
        public ConditionCopyNonLazyBinder NonLazy()
        {
            Binding.NonLazy = true;
            return this;
        }

        public ConditionCopyNonLazyBinder Lazy()
        {
            Binding.NonLazy = false;
            return this;
        }

        private ConditionCopyNonLazyBinder WithScope(Scope scope)
        {
            Binding.Scope = scope;
            return this;
        }
    }

    public sealed class ConcreteIdBinderGeneric<TContract> : ConditionCopyNonLazyBinder
    {
        internal ConcreteIdBinderGeneric(Binding binding)
            : base(binding)
        {
        }

        public ConcreteIdBinderGeneric<TContract> WithId(object identifier)
        {
            Binding.Id = identifier;
            return this;
        }

        public ConditionCopyNonLazyBinder To<TConcrete>() where TConcrete : TContract => To(typeof(TConcrete));

        public ConditionCopyNonLazyBinder FromInstance(TContract instance)
        {
            Binding.Source = _ => new object[] { instance };
            return this;
        }

        public ConditionCopyNonLazyBinder FromResolveGetter<TObject>(Func<TObject, TContract> getter)
        {
            Binding.Source = context => new object[] { getter((TObject)Binding.ResolveHere(context, typeof(TObject), null)) };
            return this;
        }
    }

    public sealed class ConcreteIdBinderNonGeneric : ConditionCopyNonLazyBinder
    {
        internal ConcreteIdBinderNonGeneric(Binding binding)
            : base(binding)
        {
        }

        public ConditionCopyNonLazyBinder To<TConcrete>() => To(typeof(TConcrete));
    }
}
