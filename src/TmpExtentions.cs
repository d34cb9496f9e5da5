/*
 * Extension methods that localize a TextMeshPro label by code, reusing a localizer already on its
 * GameObject or adding one. Each property set reruns Relocalize, so the label updates immediately.
 */
using UnityEngine;
using TMPro;
using GALLAVEL.Localization;

public static class TmpExtentions
{
    public static void SetLocalizedText(this TMP_Text label, string textCode)
    {
        // GetComponent also finds a FormattedTextMeshLocalizer here, since it derives from
        // TextMeshLocalizer.
        TextMeshLocalizer localizer = label.GetComponent<TextMeshLocalizer>();
        if (localizer == null)
        {
            localizer = label.gameObject.AddComponent<TextMeshLocalizer>();
        }
        localizer.TextCode = textCode;
    }

    public static void SetFormattedLocalizedText(this TMP_Text label, string textCode, string format)
    {
        FormattedTextMeshLocalizer localizer = label.GetComponent<FormattedTextMeshLocalizer>();
        if (localizer == null)
        {
            localizer = label.gameObject.AddComponent<FormattedTextMeshLocalizer>();
        }
        // Each setter relocalizes, so the format is set first and the last pass uses both new
        // values.
        localizer.Format = format;
        localizer.TextCode = textCode;
    }
}
