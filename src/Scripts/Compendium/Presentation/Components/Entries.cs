/*
 * Builds the compendium's entry list: one button per entry, labeled with its localized title,
 * under a container whose runtime children are rebuilt on each Update. A click selects that entry
 * and raises OnEntryChanged with true, asking for a sound. After a rebuild, the first entry is
 * selected silently with false. Selecting the entry that is already current raises nothing.
 */
using System;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Tutorial.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Tutorial.Presentation
{
    internal partial class CompendiumPresentation
    {
        public class Entries
        {
            public event Action<CompendiumEntrySO, bool> OnEntryChanged;

            private readonly UiElement _container;
            private CompendiumEntrySO[] _entries;
            public CompendiumEntrySO CurrentEntry;

            public Entries(UiElement p_container) => _container = p_container;

            public void Update(CompendiumEntrySO[] p_entries)
            {
                _container.DestroyAllRuntimeElements();
                _entries = p_entries;
                // Cleared before selecting so that the automatic pick of the first entry is never
                // swallowed by the same-entry check.
                CurrentEntry = null;

                for (var i = 0; i < _entries.Length; i++)
                {
                    // Copied so that each click handler captures its own index rather than the
                    // loop variable shared by every iteration.
                    var index = i;
                    var element = _container.AddRuntimeElement();
                    var textMesh = element.GetComponentInChildren<TextMeshProUGUI>();
                    textMesh.text = _entries[i].Title.GetLocalizedString();
                    var button = element.GetComponent<Button>();
                    button.onClick.AddListener(() => EntryClickedHandler(_entries[index], true));
                }

                // With an empty array nothing is selected, no event is raised and CurrentEntry
                // stays null.
                if (_entries.Length > 0)
                    EntryClickedHandler(_entries[0], false);
            }

            private void EntryClickedHandler(CompendiumEntrySO p_entry, bool p_playSFX)
            {
                if (CurrentEntry == p_entry)
                    return;

                CurrentEntry = p_entry;
                OnEntryChanged?.Invoke(CurrentEntry, p_playSFX);
            }
        }
    }
}
