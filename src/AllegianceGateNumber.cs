/*
 * A clickable marker that remembers a requirement level when shown and, when clicked, opens the
 * requirement tooltip with that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllegianceGateNumber : MonoBehaviour
{
    [SerializeField]
    private AllegianceRequirementTooltip _tooltip;
    [SerializeField]
    private Button _button;

    private int _level;

    private void Start()
    {
        _button.onClick.AddListener(ShowTooltip);
    }

    private void ShowTooltip()
    {
        // Passing false picks the map unlock text rather than the feature one.
        _tooltip.Show(_level, false);
    }

    public void Show(int requirementLevel)
    {
        _level = requirementLevel;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
