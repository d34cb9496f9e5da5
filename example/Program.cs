/*
 * Plays a scene by hand. Each object a scene would hold is made in code, and its private
 * serialized fields are filled through Engine.Set before Start is sent to every GameObject, as a
 * loaded scene would have them in place. It then prints the three labels, optionally switches
 * culture and prints them again, clicks the gate and tooltip buttons, adds and removes an
 * indicator for the door, and plays and stops music, writing what each step leaves to the console.
 */
using System;
using System.Linq;
using FMODUnity;
using GALLAVEL.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds in code what a scene would hold, sets its serialized fields, sends Start to
/// every object, forwards clicks, and prints what each job gives. The first argument, when there is
/// one, is the culture to change to.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        // Labels.
        var label = new GameObject("uGUI label").AddComponent<Text>();
        // Field names given to Engine.Set must match the declared field exactly, prefix included,
        // or Engine.Set throws ArgumentException with that name.
        Engine.Set(label.gameObject.AddComponent<TextLocalizer>(), "m_textCode", "HELLO<, >WORLD");
        var tmpLabel = new GameObject("TMP label").AddComponent<TMP_Text>();
        var tmpLocalizer = tmpLabel.gameObject.AddComponent<TextMeshLocalizer>();
        Engine.Set(tmpLocalizer, "_textCode", "GREETING&WORLD");
        Engine.Set(tmpLocalizer, "_originalFont", Resources.Load<TMP_FontAsset>("Fonts/Default"));
        var levelLabel = new GameObject("level label").AddComponent<TMP_Text>();

        // The allegiance gate and its tooltip, hidden until asked for.
        var gate = new GameObject("gate").AddComponent<AllegianceGateNumber>();
        var gateButton = gate.gameObject.AddComponent<Button>();
        var tooltip = new GameObject("tooltip").AddComponent<AllegianceRequirementTooltip>();
        var tooltipLabel = new GameObject("tooltip text").AddComponent<TMP_Text>();
        var backButton = new GameObject("back").AddComponent<Button>();
        // The label and back button become children of the tooltip, so destroying the tooltip
        // destroys them too. SetActive on the tooltip sends OnEnable only to the tooltip's own
        // components, not to these children.
        tooltipLabel.transform.SetParent(tooltip.transform);
        backButton.transform.SetParent(tooltip.transform);
        Engine.Set(tooltip, "_text", tooltipLabel.gameObject.AddComponent<TextMeshLocalizer>());
        Engine.Set(tooltip, "_backButton", backButton);
        Engine.Set(gate, "_tooltip", tooltip);
        Engine.Set(gate, "_button", gateButton);
        // Hidden only after its fields are set. The Start loop below still reaches it, because
        // FindObjectsOfType returns inactive objects as well.
        tooltip.gameObject.SetActive(false);

        // Interaction indicators.
        var indicatorPrefab = new GameObject("indicator");
        indicatorPrefab.AddComponent<InteractionIndicator>();
        Engine.Set(new GameObject("interaction canvas").AddComponent<InteractionCanvas>(), "_interactionIndicator", indicatorPrefab);
        var door = new GameObject("door").AddComponent<InteractionBehaviour>();

        // The array is taken before the loop runs, so an object created while Start runs is not
        // sent Start. Components with no parameterless Start are skipped.
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            gameObject.SendMessage("Start");
        }
        levelLabel.SetFormattedLocalizedText("HELLO", "Level: {0}");

        PrintLabels("as started", label, tmpLabel, levelLabel);
        if (args.Length > 0)
        {
            RosettaStone.ChangeCulture(args[0]);
            PrintLabels("after ChangeCulture(\"" + args[0] + "\")", label, tmpLabel, levelLabel);
        }

        gate.Show(4);
        gateButton.onClick.Invoke();
        Console.WriteLine("Gate Show(4), click: tooltip \"{0}\", shown {1}", tooltipLabel.text, tooltip.gameObject.activeSelf);
        backButton.onClick.Invoke();
        Console.WriteLine("Back click: tooltip shown {0}", tooltip.gameObject.activeSelf);
        tooltip.Show(4, true);
        Console.WriteLine("Tooltip Show(4, true): \"{0}\", shown {1}", tooltipLabel.text, tooltip.gameObject.activeSelf);

        InteractionCanvas.Instance.AddItem(door);
        // Single throws unless exactly one indicator stands for the door. The prefab's own
        // indicator, whose interaction was never set, is left out by the comparison.
        var indicator = UnityEngine.Object.FindObjectsOfType(typeof(InteractionIndicator)).Cast<InteractionIndicator>().Single(i => i.Interaction == door);
        // localPosition prints with two decimals in the invariant culture, so 1, 2.5, 0 prints as
        // (1.00, 2.50, 0.00).
        Console.WriteLine("AddItem(door): indicator under {0} at {1}, stands for {2}", indicator.transform.parent.gameObject.name, indicator.transform.localPosition, indicator.Interaction.gameObject.name);
        InteractionCanvas.Instance.RemoveItem(door);
        Console.WriteLine("RemoveItem(door): indicators for door {0}", UnityEngine.Object.FindObjectsOfType(typeof(InteractionIndicator)).Cast<InteractionIndicator>().Count(i => i.Interaction == door));

        foreach (var path in new[] { "event:/Music/Menu", "event:/Music/Battle", "" })
        {
            MusicManager.Instance.PlayMusic(path);
            // PlayingEvents lists, in creation order, the paths of instances that were started and
            // are neither stopped nor released.
            Console.WriteLine("PlayMusic(\"{0}\"): playing [{1}]", path, string.Join(", ", RuntimeManager.PlayingEvents));
        }
        MusicManager.Instance.Stop();
        Console.WriteLine("Stop(): playing [{0}]", string.Join(", ", RuntimeManager.PlayingEvents));
    }

    /// <summary>
    /// A loaded asset is named after the last part of its Resources path, so a font loaded from
    /// Fonts/Default prints as Default.
    /// </summary>
    static void PrintLabels(string when, Text label, TMP_Text tmpLabel, TMP_Text levelLabel)
    {
        Console.WriteLine("Culture {0} {1}", RosettaStone.CurrentCulture, when);
        Console.WriteLine("  uGUI label: {0}", label.text);
        Console.WriteLine("  TMP label: {0} (font {1})", tmpLabel.text, tmpLabel.font.name);
        Console.WriteLine("  formatted label: {0}", levelLabel.text);
    }
}
