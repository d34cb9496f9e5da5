/*
 * Checks the localization layer against objects built in code. Labels get their text on Start or
 * through the SetLocalizedText extensions, ChangeCulture relabels them, saves the choice and falls
 * back on an unknown culture, and Interpret turns text codes into text. Live objects and the
 * PlayerPrefs file outlast a single test, so each test must cope with what earlier ones left.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALLAVEL.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    public LocalizationTests()
    {
        // xUnit builds a new instance for every test, so each one starts in English. ChangeCulture
        // also saves the culture to the PlayerPrefs file, so without this reset a test would start
        // in whatever culture the last test left.
        RosettaStone.ChangeCulture("en");
    }

    /// <summary>
    /// Interfaces work here because FindObjectsOfType tests each live object with IsInstanceOfType.
    /// A count of 1 shows that repeated SetLocalizedText calls reuse one localizer.
    /// </summary>
    private static int LocalizersOn(Component label)
    {
        return Object.FindObjectsOfType(typeof(ILocalizable)).Count(l => ((Component)l).gameObject == label.gameObject);
    }

    [Fact]
    public void TextLocalizerLabelsUGuiTextOnStartAndIsAddedOnce()
    {
        var label = Scene.Label("HELLO<, >WORLD");
        Assert.Equal("Hello, World", label.text);

        var plain = new GameObject("plain").AddComponent<Text>();
        plain.SetLocalizedText("HELLO");
        plain.SetLocalizedText("WORLD");
        Assert.Equal("World", plain.text);
        Assert.Equal(1, LocalizersOn(plain));
    }

    [Fact]
    public void TextMeshLocalizerLabelsTmpTextOnStartAndIsAddedOnce()
    {
        var label = Scene.TmpLabel("HELLO");
        Assert.Equal("Hello", label.text);

        var plain = new GameObject("plain").AddComponent<TMP_Text>();
        plain.SetLocalizedText("HELLO");
        plain.SetLocalizedText("WORLD");
        Assert.Equal("World", plain.text);
        Assert.Equal(1, LocalizersOn(plain));
    }

    [Fact]
    public void SetFormattedLocalizedTextFillsThePattern()
    {
        var label = new GameObject("level").AddComponent<TMP_Text>();
        label.SetFormattedLocalizedText("HELLO", "Level: {0}");
        Assert.Equal("Level: Hello", label.text);

        RosettaStone.ChangeCulture("fr");
        Assert.Equal("Level: Bonjour", label.text);
    }

    [Fact]
    public void InterpretFollowsTheTextCodeRules()
    {
        // Codes are expected to match regardless of case, so hello gives Hello. Text in angle
        // brackets stays literal. In MapUnlockTooltip&<5, the 5 after & ends up inside the
        // looked-up sentence, and parentheses group each joined part.
        Assert.Equal("Hello, World!", RosettaStone.Interpret("hello<, >WORLD<!>"));
        Assert.Equal("Hello, World!", RosettaStone.Interpret("GREETING&WORLD"));
        Assert.Equal("Reach allegiance level 5 to unlock this map.", RosettaStone.Interpret("MapUnlockTooltip&<5"));
        Assert.Equal("Hello, World!; Hello, Hello!", RosettaStone.Interpret("(GREETING&WORLD)<; >(GREETING&HELLO)"));
        Assert.Equal("TNF:(NOPE)", RosettaStone.Interpret("nope"));

        Assert.True(RosettaStone.Contains("hello"));
        Assert.False(RosettaStone.Contains("nope"));
        Assert.Equal(2, RosettaStone.Count("tip"));
        Assert.Equal(0, RosettaStone.Count("hello"));
    }

    [Fact]
    public void ChangeCultureRelabelsSavesAndFallsBack()
    {
        var label = Scene.Label("HELLO");
        var tmpLabel = Scene.TmpLabel("WORLD");
        Assert.Equal(new[] { "en", "fr", "zh" }, RosettaStone.PossibleCultures.OrderBy(c => c));

        RosettaStone.ChangeCulture("fr");
        Assert.Equal("Bonjour", label.text);
        Assert.Equal("Monde", tmpLabel.text);
        Assert.Equal("fr", PlayerPrefs.GetString("CULTURE"));

        // The index is looked up rather than written in, so the test does not rest on the order of
        // PossibleCultures.
        RosettaStone.ChangeCulture(RosettaStone.PossibleCultures.IndexOf("zh"));
        Assert.Equal("zh", RosettaStone.CurrentCulture);
        Assert.Equal(RosettaStone.PossibleCultures.IndexOf("zh"), RosettaStone.CurrentCultureID);
        Assert.Equal("你好", label.text);

        // Restored in finally, so a failed assertion cannot leave the changed UI culture in place
        // for later tests.
        var system = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // xx is no known culture, so the system language decides. fr-FR leads to French and so
            // to fr. de-DE leads to German, which has no culture here, so English is used.
            RosettaStone.ChangeCulture("xx");
            Assert.Equal("fr", RosettaStone.CurrentCulture);

            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            RosettaStone.ChangeCulture("xx");
            Assert.Equal("en", RosettaStone.CurrentCulture);
            Assert.Equal("Hello", label.text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = system;
        }
    }

    [Fact]
    public void SavedCultureIsRestoredOnFirstUse()
    {
        // The culture saved in PlayerPrefs is expected to come back on the first lookup after
        // Scene.Restart, and again after a second restart.
        RosettaStone.ChangeCulture("fr");
        Scene.Restart();

        Assert.Equal("Bonjour", RosettaStone.Interpret("HELLO"));
        Assert.Equal("fr", RosettaStone.CurrentCulture);

        Scene.Restart();
        Assert.Contains("fr", RosettaStone.PossibleCultures);
        Assert.Equal("Bonjour", RosettaStone.Interpret("HELLO"));
    }

    [Fact]
    public void LookupTakesCultureThenAnyThenEnglish()
    {
        RosettaStone.ChangeCulture("fr");
        Assert.Equal("Bonjour", RosettaStone.Interpret("HELLO"));
        // VERSION is expected from the entries shared by every culture, and TIP0 from English once
        // French yields nothing.
        Assert.Equal("1.0", RosettaStone.Interpret("VERSION"));
        Assert.Equal("Press E to interact", RosettaStone.Interpret("TIP0"));
    }

    [Fact]
    public void ChineseTakesTheSubstituteFont()
    {
        // Resources caches each path, so a later Load of Fonts/Default gives this same instance,
        // which Assert.Same relies on.
        var original = Resources.Load<TMP_FontAsset>("Fonts/Default");
        var label = Scene.TmpLabel("HELLO", original);
        var formatted = new GameObject("formatted").AddComponent<TMP_Text>();
        formatted.font = original;
        formatted.SetFormattedLocalizedText("HELLO", "{0}");
        Assert.Same(original, label.font);
        Assert.Same(original, formatted.font);

        RosettaStone.ChangeCulture("zh");
        Assert.Same(Resources.Load<TMP_FontAsset>("Fonts/Chinese"), label.font);
        Assert.Same(label.font, formatted.font);

        RosettaStone.ChangeCulture("fr");
        Assert.Same(original, label.font);
    }

    [Fact]
    public void OnTextChangedListenersReceiveEachRelocalize()
    {
        var label = Scene.Label("HELLO");
        var received = new List<string>();
        // Kept in one variable so that the delegate given to Unregister is the one given to
        // Register.
        System.Action<string> listener = received.Add;
        label.GetComponent<BaseTextLocalizer>().OnTextChanged.Register(listener);

        RosettaStone.ChangeCulture("fr");
        RosettaStone.Refresh();
        label.GetComponent<BaseTextLocalizer>().OnTextChanged.Unregister(listener);
        RosettaStone.ChangeCulture("en");

        // Refresh is expected to notify even though the text stays Bonjour, and the switch back to
        // English after Unregister adds nothing.
        Assert.Equal(new[] { "Bonjour", "Bonjour" }, received);
    }

    [Fact]
    public void RegisterDebugRecordsUsersOfEachLookedUpText()
    {
        RosettaStone.RegisterDebug("HELLO<, >WORLD", "menu");
        RosettaStone.RegisterDebug("<[>HELLO<]>", "hud");

        // Each looked-up text is expected as a key that lists its users. Literal parts and unknown
        // codes are expected to leave no key.
        Assert.Equal(new[] { "hud", "menu" }, RosettaStone.m_debug["Hello"].OrderBy(u => u));
        Assert.Equal(new[] { "menu" }, RosettaStone.m_debug["World"]);
        Assert.DoesNotContain(RosettaStone.m_debug.Keys, k => k.Contains("TNF"));
    }

    [Fact]
    public void SerializationAdapterReadsBackWhatItWrote()
    {
        var table = new Dictionary<string, string> { { "HELLO", "Hello" }, { "LEVEL", "Level {0}" } };

        Assert.Equal(table, SerializationAdapter.Deserialize(SerializationAdapter.Serialize(table)));
    }

    [Fact]
    public void CurrentCulture2HoldsTheCultureInForce()
    {
        // Clears the saved culture, so the restart begins with none saved.
        PlayerPrefs.SetString("CULTURE", "");
        Scene.Restart();
        RosettaStone.CheckData();
        Assert.Equal(RosettaStone.CurrentCulture, RosettaStone.CurrentCulture2.Value);

        RosettaStone.ChangeCulture("fr");
        RosettaStone.ChangeCulture("xx");
        Assert.Equal(RosettaStone.CurrentCulture, RosettaStone.CurrentCulture2.Value);
    }

    [Fact]
    public void FormattedListenersReceiveTheFormattedTextOnEveryCall()
    {
        var label = new GameObject("level").AddComponent<TMP_Text>();
        label.SetFormattedLocalizedText("HELLO", "Level: {0}");
        var received = new List<string>();
        label.GetComponent<FormattedTextMeshLocalizer>().OnTextChanged.Register(received.Add);

        // Both Refresh and the change to French are expected to deliver the whole formatted text,
        // not only the looked-up part.
        RosettaStone.Refresh();
        RosettaStone.ChangeCulture("fr");
        Assert.Equal(new[] { "Level: Hello", "Level: Bonjour" }, received);
    }
}
