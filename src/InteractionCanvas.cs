/*
 * Keeps one indicator per interaction, spawning it from a prefab as a child of that interaction
 * and destroying it on removal; the dictionary links the two calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractionCanvas : MonoBehaviour {
    private static InteractionCanvas _instance;
    public static InteractionCanvas Instance {
        get {
            if (_instance == null) {
                // Lazily finds the scene's instance; while none exists this returns null and
                // searches again on each access.
                _instance = FindObjectOfType<InteractionCanvas>();
            }
            return _instance;
        }
    }

    [SerializeField] private GameObject _interactionIndicator;
    private Dictionary<InteractionBehaviour, InteractionIndicator> _indicators = new Dictionary<InteractionBehaviour, InteractionIndicator>();   

    public void AddItem(InteractionBehaviour interaction) {
        var indicatorObject = Instantiate(_interactionIndicator);
        var interactionIndicator = indicatorObject.GetComponentInChildren<InteractionIndicator>();
        interactionIndicator.SetInteraction(interaction);

        // Add throws on a duplicate key, so each interaction may be added only once before
        // removal.
        _indicators.Add(interaction, interactionIndicator);
        indicatorObject.transform.SetParent(interaction.transform);
        indicatorObject.transform.localPosition = Vector3.zero;
        indicatorObject.transform.localScale = Vector3.one;

    }

    public void RemoveItem(InteractionBehaviour interaction) {
        // Indexing throws if the interaction was never added.
        Destroy(_indicators[interaction].gameObject);
        _indicators.Remove(interaction);
    }
}
