/*
 * Keeps the unlocked compendium entries in unlock order and raises an event when one is added or
 * removed. Unlock ignores an entry that is already present and Lock ignores one that is absent,
 * returning false in both cases, so events fire only on a real change.
 */
using System;
using System.Collections.Generic;
using ElleLia.VF.Tutorial.Data;

namespace ElleLia.VF.Tutorial.Logic
{
    public class CompendiumController : ICompendiumController
    {
        public IReadOnlyList<CompendiumEntrySO> Entries => _entries;

        public event Action<CompendiumEntrySO> OnEntryUnlocked;
        public event Action<CompendiumEntrySO> OnEntryLocked;

        private readonly List<CompendiumEntrySO> _entries = new List<CompendiumEntrySO>();

        /// <summary>
        /// Clears both event lists, but the unlocked entries themselves stay.
        /// </summary>
        internal void Dispose()
        {
            OnEntryUnlocked = null;
            OnEntryLocked = null;
        }

        public bool Unlock(CompendiumEntrySO p_compendiumEntry)
        {
            if (!_entries.Contains(p_compendiumEntry))
            {
                _entries.Add(p_compendiumEntry);
                OnEntryUnlocked?.Invoke(p_compendiumEntry);
                return true;
            }
            return false;
        }

        public bool Lock(CompendiumEntrySO p_compendiumEntry)
        {
            if (_entries.Remove(p_compendiumEntry))
            {
                OnEntryLocked?.Invoke(p_compendiumEntry);
                return true;
            }
            return false;
        }
    }
}
