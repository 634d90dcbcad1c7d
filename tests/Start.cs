using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Example;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElleLia.VF.Tutorial.Tests
{
    /// <summary>
    /// The example's start with two entries, one fired by the Campfire_Area collider and one by a house built,
    /// and the console (notifications, posted SFX) captured.
    /// </summary>
    internal class Start
    {
        /// <summary>
        /// Everything written to the console since construction: notifications and posted Wwise
        /// events.
        /// </summary>
        public readonly StringWriter Output = new StringWriter();
        public readonly CompendiumEntrySO Campfire = Assets.CompendiumEntry(1, "The campfire", "Fire text.");
        public readonly CompendiumEntrySO Houses = Assets.CompendiumEntry(2, "Houses", "House text.");
        public readonly ConstructionBlueprintSO HouseBlueprint = Assets.Asset<ConstructionBlueprintSO>("House_Blueprint");
        public readonly Game Game;

        public Start(bool p_compendiumToggling = true, TutorialSettler[] p_settlers = null, params TutorialEntrySO[] p_entries)
        {
            // Console.SetOut is process-wide, which is why the assembly turns off parallel test
            // runs. Otherwise the captured outputs would mix.
            System.Console.SetOut(Output);
            // The campfire and houses entries always come first and extra entries follow.
            // Compendium entries keep this order.
            TutorialEntrySO[] entries = new[]
            {
                Assets.TutorialEntry(Campfire, Assets.Asset<TutorialEntryWorldTriggerSO>("Campfire_Trigger", ("_triggerName", "Campfire_Area"))),
                Assets.TutorialEntry(Houses, Assets.Asset<TutorialEntryConstructionBuiltTriggerSO>("House_Trigger", ("_constructionBlueprint", HouseBlueprint)))
            }.Concat(p_entries).ToArray();
            Game = new Game(Assets.SceneData(p_settlers ?? new TutorialSettler[0]), entries, entries.Select(x => x.CompendiumEntry).ToArray());
            Game.Tutorial.SetCompendiumToggling(p_compendiumToggling);
        }

        /// <summary>
        /// Escaping makes brackets such as "[Wwise]" match literally. This counts non-overlapping
        /// occurrences in the whole output.
        /// </summary>
        public int Count(string p_text) => Regex.Matches(Output.ToString(), Regex.Escape(p_text)).Count;

        /// <summary>The texts of the runtime elements of a panel's element: tab or entry labels, headers, texts.</summary>
        public static string[] Shown(PanelController p_panel, int p_element) =>
            p_panel.PanelReferences.PanelElements[p_element].RuntimeElements.Select(x => x.GetComponentInChildren<TextMeshProUGUI>().text).ToArray();
    }
}
