using UnityEngine;

/// <summary>
/// Marks an object that can be interacted with; InteractionCanvas hangs its indicator under it.
/// </summary>
public class InteractionBehaviour : MonoBehaviour
{
}
