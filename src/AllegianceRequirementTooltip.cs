/*
 * Shows a localized unlock tooltip: Show activates the panel and sets a feature or map text code
 * from the level, and the back button hides it.
 */
using GALLAVEL.Localization;
using UnityEngine;
using UnityEngine.UI;

public class AllegianceRequirementTooltip : MonoBehaviour
{
    [SerializeField]
    private TextMeshLocalizer _text;
    [SerializeField]
    private Button _backButton;

    private void Start()
    {
        _backButton.onClick.AddListener(Hide);
    }

    public void Show(int level, bool isPatrols)
    {
        gameObject.SetActive(true);

        if (isPatrols)
        {
            // The number appended is level + 1, so level 2 gives a code ending in 3.
            _text.TextCode = "FeatureUnlockTooltip&<" + (level + 1);
        }
        else
        {
            _text.TextCode = "MapUnlockTooltip&<" + (level + 1);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
