using System;

/// <summary>
/// The side of an event that listeners see.
/// </summary>
public interface IEventRegister<T>
{
    void Register(Action<T> listener);
    void Unregister(Action<T> listener);
}

/// <summary>
/// An event its owner triggers; every registered listener receives the value.
/// </summary>
public class EventSlot<T> : IEventRegister<T>
{
    private Action<T> _listeners;

    public void Register(Action<T> listener)
    {
        _listeners += listener;
    }

    public void Unregister(Action<T> listener)
    {
        _listeners -= listener;
    }

    public void Trigger(T value)
    {
        if (_listeners != null)
        {
            _listeners(value);
        }
    }
}
