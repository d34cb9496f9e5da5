using System.Collections.Generic;

/// <summary>
/// A value that others read and whose changes they can listen to.
/// </summary>
public interface IReferenceHolder<T>
{
    T Value { get; }
    IEventRegister<T> OnChanged { get; }
}

/// <summary>
/// Holds a value; ChangeReference replaces it and tells the listeners when it differs.
/// </summary>
public class CachedReference<T> : IReferenceHolder<T>
{
    private T _value;
    private EventSlot<T> _changedEvent = new EventSlot<T>();

    public CachedReference(T value)
    {
        _value = value;
    }

    public T Value { get { return _value; } }

    public IEventRegister<T> OnChanged { get { return _changedEvent; } }

    public void ChangeReference(T value)
    {
        if (EqualityComparer<T>.Default.Equals(_value, value))
        {
            return;
        }
        _value = value;
        _changedEvent.Trigger(value);
    }
}
