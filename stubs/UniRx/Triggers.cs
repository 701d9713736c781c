// Stand-in for UniRx.Triggers (Reactive Extensions for Unity): a component's Update messages (and its trigger exits,
// which no physics here sends) as observables, raised by trigger components added to its GameObject; they complete when
// that component is destroyed. Also UniRx's AddTo, which disposes a subscription when a component's GameObject is destroyed.
namespace UniRx
{
    using System;
    using UnityEngine;

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            Triggers.ObservableTriggerExtensions.Trigger<Triggers.ObservableDestroyTrigger>(component).Disposables.Add(disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers
{
    using System;
    using UnityEngine;

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component) =>
            component == null ? Observable.Empty<Unit>() : Trigger<ObservableUpdateTrigger>(component).Updates;

        public static IObservable<Collider> OnTriggerExitAsObservable(this Component component) =>
            component == null ? Observable.Empty<Collider>() : Trigger<ObservableTriggerTrigger>(component).Exits;

        internal static T Trigger<T>(Component component) where T : Component =>
            component.GetComponent<T>() ?? component.gameObject.AddComponent<T>();
    }

    internal sealed class ObservableUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> Updates = new Subject<Unit>();

        private void Update() => Updates.OnNext(Unit.Default);

        private void OnDestroy() => Updates.OnCompleted();
    }

    internal sealed class ObservableTriggerTrigger : MonoBehaviour
    {
        internal readonly Subject<Collider> Exits = new Subject<Collider>();

        private void OnDestroy() => Exits.OnCompleted();
    }

    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly CompositeDisposable Disposables = new CompositeDisposable();

        private void OnDestroy() => Disposables.Dispose();
    }
}
