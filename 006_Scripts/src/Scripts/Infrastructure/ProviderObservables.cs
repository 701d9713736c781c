namespace Zallabex.TrainingApp
{
    using System;
    using Domain;
    using Domain.Workflows;
    using JetBrains.Annotations;
    using UniRx;

    /// <summary>
    /// The changes the providers signal by their events, as sequences (for the bindings of <c>IObservable&lt;T&gt;</c>).
    /// </summary>
    internal static class ProviderObservables
    {
        extension<T>([NotNull] ICurrentEntityProvider<T> provider) where T : class
        {
            /// <summary>Each entity the provider changes to, from the subscription on.</summary>
            [NotNull]
            internal IObservable<T> OnEntityChanged => Observable.Create<T>(observer =>
            {
                provider.Changed += observer.OnNext;
                return Disposable.Create(() => provider.Changed -= observer.OnNext);
            });
        }

        extension([NotNull] ICurrentAppSectionProvider provider)
        {
            /// <summary>Each section the application switches to, from the subscription on.</summary>
            [NotNull]
            internal IObservable<AppSection> OnAppSectionChanged => Observable.Create<AppSection>(observer =>
            {
                provider.SectionChanged += observer.OnNext;
                return Disposable.Create(() => provider.SectionChanged -= observer.OnNext);
            });
        }
    }
}
