// The assets that Unity would load from the project's files (entries, triggers, the scene data, the
// localization table), made in code for Program and the tests.
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Logic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Tutorial.Example
{
    public static class Assets
    {
        /// <summary>
        /// Every string made by Localized goes into this one table, so keys must differ across
        /// assets; a repeated key replaces the stored text.
        /// </summary>
        public const string TABLE = "Tutorial";

        /// <summary>Puts the text into the localization table under p_key, and gives the string that names it.</summary>
        public static LocalizedString Localized(string p_key, string p_text)
        {
            // The first call creates the table; later calls reuse it.
            if (!LocalizationSettings.StringTables.TryGetValue(TABLE, out Dictionary<string, string> table))
            {
                LocalizationSettings.StringTables[TABLE] = table = new Dictionary<string, string>();
            }

            table[p_key] = p_text;
            return new LocalizedString(TABLE, p_key);
        }

        /// <summary>
        /// Names the asset, then sets each named field through SetField in the order given: a later
        /// pair for the same field wins, and a name the type lacks throws MissingFieldException.
        /// </summary>
        public static T Asset<T>(string p_name, params (string Field, object Value)[] p_fields) where T : ScriptableObject, new()
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = p_name;
            foreach ((string field, object value) in p_fields)
            {
                asset.SetField(field, value);
            }

            return asset;
        }

        /// <summary>A compendium entry with a header, a text, and the other elements given.</summary>
        public static CompendiumEntrySO CompendiumEntry(uint p_id, string p_title, string p_text, params ICompendiumElement[] p_elements)
        {
            // The id fixes the asset name and both keys: id 1 gives Compendium_Entry_1,
            // Compendium_1_Title and Compendium_1_Text.
            CompendiumEntrySO entry = Asset<CompendiumEntrySO>($"Compendium_Entry_{p_id}",
                ("ElementID", new UintID(p_id)),
                ("_title", Localized($"Compendium_{p_id}_Title", p_title)));
            // The header comes first and the text second, so p_elements start at the third place.
            entry.Elements.Add(new CompendiumHeaderElement());
            entry.Elements.Add(new CompendiumTextElement().SetField("CurrentLocalizedText", Localized($"Compendium_{p_id}_Text", p_text)));
            entry.Elements.AddRange(p_elements);
            return entry;
        }

        /// <summary>
        /// Named after the compendium entry, e.g. Tutorial_Compendium_Entry_1; _pauseGame defaults
        /// to true and _delayTime to 1.
        /// </summary>
        public static TutorialEntrySO TutorialEntry(CompendiumEntrySO p_compendiumEntry, TutorialEntryTriggerSO p_trigger, bool p_pauseGame = true, float p_delayTime = 1f) =>
            Asset<TutorialEntrySO>($"Tutorial_{p_compendiumEntry.name}",
                ("_compendiumEntry", p_compendiumEntry),
                ("_tutorialTrigger", p_trigger),
                ("_pauseGame", p_pauseGame),
                ("_delayTime", p_delayTime));

        /// <summary>
        /// SetField returns the data, so the calls chain; with no settlers given, _settlers is an
        /// empty array, and each call makes a new save reference asset.
        /// </summary>
        public static TutorialSceneData SceneData(params TutorialSettler[] p_settlers) =>
            new TutorialSceneData().SetField("_notifiactionText", Localized("Notification", "New compendium entry unlocked"))
                .SetField("_notificationIcon", new Sprite())
                .SetField("_settlers", p_settlers)
                .SetField("_saveRef", Asset<SaveContainerElementRefSO>("Tutorial_Save_Ref"));
    }
}
