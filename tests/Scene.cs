using System.Reflection;
using GALLAVEL.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's part in the tests: it builds objects, sets serialized fields as a scene would and
/// starts the game anew; Engine, shared with the example, sets the fields.
/// </summary>
static class Scene
{
    /// <summary>
    /// A uGUI label whose TextLocalizer has started with the code.
    /// </summary>
    public static Text Label(string textCode)
    {
        var gameObject = new GameObject("label");
        var label = gameObject.AddComponent<Text>();
        Engine.Set(gameObject.AddComponent<TextLocalizer>(), "m_textCode", textCode);
        gameObject.SendMessage("Start");
        return label;
    }

    /// <summary>
    /// A TextMeshPro label whose TextMeshLocalizer has started with the code and original font.
    /// </summary>
    public static TMP_Text TmpLabel(string textCode, TMP_FontAsset originalFont = null)
    {
        var gameObject = new GameObject("tmp label");
        var label = gameObject.AddComponent<TMP_Text>();
        var localizer = gameObject.AddComponent<TextMeshLocalizer>();
        Engine.Set(localizer, "_textCode", textCode);
        Engine.Set(localizer, "_originalFont", originalFont);
        gameObject.SendMessage("Start");
        return label;
    }

    /// <summary>
    /// A new start of the game: RosettaStone has loaded nothing yet.
    /// </summary>
    public static void Restart()
    {
        typeof(RosettaStone).GetField("_currentCulture", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(RosettaStone).GetField("s_supportedLanguage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(RosettaStone).GetField("_texts", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Collections.Generic.Dictionary<string, string>());
    }
}
