using UnityEngine;

/// <summary>
/// A behaviour that works on another component of its GameObject.
/// </summary>
public abstract class AttachedComponent<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// The T on the same GameObject, or null when there is none.
    /// </summary>
    protected T Attached { get { return GetComponent<T>(); } }
}
