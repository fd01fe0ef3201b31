using System;

namespace Goodies.Observable
{
    /// <summary>
    /// A source of values that calls each subscribed action with every new value.
    /// </summary>
    public interface IObservable<T>
    {
        void Subscribe(Action<T> action);
        void Unsubscribe(Action<T> action);
    }
}
