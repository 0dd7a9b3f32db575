// Stand-in for UniRx (replacement written for this project, backed by System.Reactive): ReactiveProperty and ReadOnlyReactiveProperty.
using System;
using System.Collections.Generic;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    // A subscriber gets the current value at once, then each change; an equal value notifies nobody.
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        private readonly RxSubjects.BehaviorSubject<T> _subject;
        private T _value;

        public ReactiveProperty()
            : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
            _subject = new RxSubjects.BehaviorSubject<T>(initialValue);
        }

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                _subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        public void Dispose()
        {
            _subject.OnCompleted();
        }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue)
            : base(initialValue)
        {
        }
    }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty()
        {
        }

        public FloatReactiveProperty(float initialValue)
            : base(initialValue)
        {
        }
    }

    // Subscribes to its source at once and keeps the latest value; a subscriber gets it at once, then each change.
    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        private readonly RxSubjects.Subject<T> _changes = new RxSubjects.Subject<T>();
        private readonly IDisposable _sourceSubscription;
        private bool _hasValue;
        private T _value;

        public ReadOnlyReactiveProperty(IObservable<T> source)
        {
            _sourceSubscription = source.Subscribe(System.Reactive.Observer.Create<T>(OnSourceNext, _changes.OnError, _changes.OnCompleted));
        }

        public T Value => _value;

        private void OnSourceNext(T value)
        {
            if (_hasValue && EqualityComparer<T>.Default.Equals(_value, value))
            {
                return;
            }
            _hasValue = true;
            _value = value;
            _changes.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_hasValue)
            {
                observer.OnNext(_value);
            }
            return _changes.Subscribe(observer);
        }

        public void Dispose()
        {
            _sourceSubscription.Dispose();
            _changes.OnCompleted();
        }
    }
}
