/*
 * Gives a uGUI Text a localized text code, first attaching a TextLocalizer when the label has no
 * BaseTextLocalizer.
 */
using UnityEngine.UI;
using GALLAVEL.Localization;

public static class uGuiExtentions
{
    public static void SetLocalizedText(this Text label, string textCode)
    {
        var locComp = label.GetComponent<BaseTextLocalizer>();
        if (locComp == null)
        {
            locComp = label.gameObject.AddComponent<TextLocalizer>();
        }
        locComp.TextCode = textCode;
    }
}
