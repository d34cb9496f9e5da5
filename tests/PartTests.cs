/*
 * Tests the allegiance gate and tooltip, the interaction canvas and the music manager by building
 * their objects by hand as a scene would. Private serialized fields are filled through Engine.Set,
 * and Start is sent with SendMessage before a part is used. The asserted texts are the English
 * ones.
 */
using System;
using System.Linq;
using FMODUnity;
using GALLAVEL.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartTests
{
    public PartTests()
    {
        // xUnit makes a new instance for each test, so every test starts in the English culture.
        RosettaStone.ChangeCulture("en");
    }

    /// <summary>
    /// The label, back button and localizer share the tooltip's object. Start runs while the object
    /// is active, and the object is then hidden so a test can see Show activate it.
    /// </summary>
    private static AllegianceRequirementTooltip Tooltip(out TMP_Text label, out Button back)
    {
        var tooltip = new GameObject("tooltip").AddComponent<AllegianceRequirementTooltip>();
        label = tooltip.gameObject.AddComponent<TMP_Text>();
        back = tooltip.gameObject.AddComponent<Button>();
        Engine.Set(tooltip, "_text", tooltip.gameObject.AddComponent<TextMeshLocalizer>());
        Engine.Set(tooltip, "_backButton", back);
        tooltip.gameObject.SendMessage("Start");
        tooltip.gameObject.SetActive(false);
        return tooltip;
    }

    [Fact]
    public void GateClickShowsTheMapUnlockTooltipForTheNextLevel()
    {
        TMP_Text label;
        Button back;
        var tooltip = Tooltip(out label, out back);
        var gate = new GameObject("gate").AddComponent<AllegianceGateNumber>();
        var button = gate.gameObject.AddComponent<Button>();
        Engine.Set(gate, "_tooltip", tooltip);
        Engine.Set(gate, "_button", button);
        gate.gameObject.SendMessage("Start");

        // Given 4, the tooltip names level 5, one above the number shown on the gate.
        gate.Show(4);
        button.onClick.Invoke();
        Assert.True(tooltip.gameObject.activeSelf);
        Assert.Equal("Reach allegiance level 5 to unlock this map.", label.text);

        // The back button, wired during Start, hides the tooltip again.
        back.onClick.Invoke();
        Assert.False(tooltip.gameObject.activeSelf);
        gate.Hide();
        Assert.False(gate.gameObject.activeSelf);
    }

    [Fact]
    public void TooltipShowsThePatrolsTextForTheNextLevel()
    {
        TMP_Text label;
        Button back;
        var tooltip = Tooltip(out label, out back);

        // With true as the second argument, the patrols text is shown instead of the map text.
        tooltip.Show(4, true);
        Assert.True(tooltip.gameObject.activeSelf);
        Assert.Equal("Reach allegiance level 5 to unlock patrols.", label.text);
    }

    [Fact]
    public void InteractionCanvasHangsAnIndicatorUnderEachInteraction()
    {
        var prefab = new GameObject("indicator");
        prefab.AddComponent<InteractionIndicator>();
        // A nonzero prefab position lets the later assertion prove that AddItem puts the indicator
        // at zero under the door.
        prefab.transform.localPosition = new Vector3(1, 2, 3);
        var canvas = new GameObject("canvas").AddComponent<InteractionCanvas>();
        Engine.Set(canvas, "_interactionIndicator", prefab);
        var door = new GameObject("door").AddComponent<InteractionBehaviour>();
        // Only indicators whose Interaction is the door are counted, so the prefab itself is left
        // out.
        Func<InteractionIndicator[]> indicators = () => UnityEngine.Object.FindObjectsOfType(typeof(InteractionIndicator)).Cast<InteractionIndicator>().Where(i => i.Interaction == door).ToArray();

        Assert.Same(canvas, InteractionCanvas.Instance);
        InteractionCanvas.Instance.AddItem(door);
        var indicator = Assert.Single(indicators()).transform;
        Assert.Same(door.transform, indicator.parent);
        Assert.Equal(Vector3.zero, indicator.localPosition);
        Assert.Equal(Vector3.one, indicator.localScale);

        InteractionCanvas.Instance.RemoveItem(door);
        Assert.Empty(indicators());

        InteractionCanvas.Instance.AddItem(door);
        // Adding an interaction that is already on the canvas throws.
        Assert.Throws<ArgumentException>(() => InteractionCanvas.Instance.AddItem(door));
    }

    [Fact]
    public void MusicManagerPlaysOneTrackAtATime()
    {
        // Stopping a fresh manager clears any events left playing by earlier tests.
        new MusicManager().Stop();

        MusicManager.Instance.PlayMusic("event:/Music/Menu");
        // A second track replaces the first, so only one event stays playing.
        MusicManager.Instance.PlayMusic("event:/Music/Battle");
        Assert.Equal(new[] { "event:/Music/Battle" }, RuntimeManager.PlayingEvents);
        // An empty path leaves the current track playing.
        MusicManager.Instance.PlayMusic("");
        Assert.Equal(new[] { "event:/Music/Battle" }, RuntimeManager.PlayingEvents);
        MusicManager.Instance.Stop();
        Assert.Empty(RuntimeManager.PlayingEvents);
    }
}
