// Stand-in for Zenject (Extenject dependency injection): the [Inject] attribute, InjectContext and ZenjectException.
namespace Zenject
{
    using System;

    /// <summary>Marks a field, property, method or constructor (or a parameter, for its Id) the container fills.</summary>
    [AttributeUsage(
        AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor |
        AttributeTargets.Parameter)]
    public sealed class InjectAttribute : Attribute
    {
        public object Id { get; set; }

        public bool Optional { get; set; }
    }

    /// <summary>
    /// What is being resolved: <see cref="MemberType"/> with <see cref="Identifier"/>, for a member of
    /// <see cref="ObjectType"/> (null at the top), which is itself being built for <see cref="ParentContext"/>.
    /// A FromResolve binding resolves in a sub-context: ParentContext is the context it was asked in, ObjectType is kept.
    /// </summary>
    public sealed class InjectContext
    {
        public DiContainer Container { get; internal set; }

        public Type ObjectType { get; internal set; }

        public InjectContext ParentContext { get; internal set; }

        public Type MemberType { get; internal set; }

        public object Identifier { get; internal set; }

        public bool Optional { get; internal set; }

        internal InjectContext SubContext(Type memberType, object identifier, InjectContext parent) => new InjectContext
        {
            Container = Container,
            ObjectType = ObjectType,
            ParentContext = parent,
            MemberType = memberType,
            Identifier = identifier,
            Optional = Optional,
        };

        internal bool Fits(object instance) => instance == null || MemberType.IsInstanceOfType(instance);

        /// <summary>The chain of requests, innermost first, for error messages.</summary>
        public override string ToString()
        {
            var text = MemberType?.Name + (Identifier == null ? string.Empty : $" (id '{Identifier}')") +
                       (ObjectType == null ? string.Empty : " for " + ObjectType.Name);
            return ParentContext == null ? text : text + " <- " + ParentContext;
        }
    }

    public sealed class ZenjectException : Exception
    {
        public ZenjectException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
