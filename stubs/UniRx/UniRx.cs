// Stand-in for UniRx, holding only what the game calls; it hands on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx;

public interface IReadOnlyReactiveProperty<T> : IObservable<T>
{
    T Value { get; }
}

[Serializable]
public class ReactiveProperty<T>(T value) : IReadOnlyReactiveProperty<T>
{
    [SerializeField] private T _value = value;
    private readonly Subject<T> _changed = new();

    public ReactiveProperty() : this(default)
    {
    }

    public T Value
    {
        get => _value;
        set
        {
            if (EqualityComparer<T>.Default.Equals(_value, value) is false)
            {
                _value = value;
                _changed.OnNext(value);
            }
        }
    }

    public IDisposable Subscribe(IObserver<T> observer)
    {
        observer.OnNext(_value);
        return _changed.Subscribe(observer);
    }
}

public static class ObservableExtensions
{
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => System.ObservableExtensions.Subscribe(source, onNext);

    // Disposes it when the component's GameObject is destroyed.
    public static void AddTo(this IDisposable disposable, Component component) =>
        (component.gameObject.TryGetComponent(out Disposer disposer) ? disposer : component.gameObject.AddComponent<Disposer>()).Disposables.Add(disposable);
}

internal class Disposer : MonoBehaviour
{
    internal readonly CompositeDisposable Disposables = new();

    private void OnDestroy() => Disposables.Dispose();
}
