using UnityEngine;

/// <summary>
/// The indicator that InteractionCanvas shows for one interaction.
/// </summary>
public class InteractionIndicator : MonoBehaviour
{
    private InteractionBehaviour _interaction;

    public InteractionBehaviour Interaction { get { return _interaction; } }

    public void SetInteraction(InteractionBehaviour interaction)
    {
        _interaction = interaction;
    }
}
