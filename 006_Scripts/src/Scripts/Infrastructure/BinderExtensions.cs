namespace Zallabex.TrainingApp
{
    using JetBrains.Annotations;
    using Zenject;

    internal static class BinderExtensions
    {
        /// <summary>
        /// Applies the binding only where it is injected into a <typeparamref name="T"/> that is itself resolved with the identifier <paramref name="id"/>.
        /// </summary>
        internal static ConditionCopyNonLazyBinder WhenInjectedIntoID<T>([NotNull] this ConditionCopyNonLazyBinder binder, [CanBeNull] object id) =>
            binder.When(context => context.ObjectType != null && typeof(T).IsAssignableFrom(context.ObjectType) &&
                                   Equals(context.ParentContext?.Identifier, id));
    }
}
