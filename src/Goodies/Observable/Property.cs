/*
 * A value holder that calls every subscribed callback with the new value whenever the value
 * actually changes. Callbacks are kept in a list and run in subscription order.
 */
using System;
using System.Collections.Generic;

namespace Goodies.Observable
{
    public class Property<T> : IObservable<T>
    {
        private T _value;
        /// <summary>
        /// Duplicates are allowed: a callback added twice runs twice per change.
        /// </summary>
        private readonly List<Action<T>> _actions = new List<Action<T>>();

        public Property()
        {
        }

        public T Value
        {
            get { return _value; }

            set
            {
                // The default comparer uses Equals, so setting an equal value, or null over null,
                // notifies no one.
                if (!EqualityComparer<T>.Default.Equals(_value, value))
                {
                    _value = value;

                    Notify();
                }
            }
        }

        private void Notify()
        {
            // A copy, so a subscriber may subscribe or unsubscribe inside its callback.
            foreach (var action in _actions.ToArray())
            {
                action(_value);
            }
        }

        /// <summary>
        /// There is no immediate call with the current value; a callback first runs on the next
        /// change.
        /// </summary>
        public void Subscribe(Action<T> action)
        {
            _actions.Add(action);
        }

        public void Unsubscribe(Action<T> action)
        {
            // List.Remove drops only the first occurrence, so a callback added twice must be
            // removed twice.
            _actions.Remove(action);
        }
    }
}
