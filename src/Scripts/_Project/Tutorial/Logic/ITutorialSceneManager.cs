/*
 * Declares the contracts the tutorial scene exposes to other systems: the compendium's unlocked
 * entries and their lock and unlock events, the tutorial data, settler tracking, mode flags, and
 * the event that asks the UI to show a tutorial entry.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Tutorial.Data;
using System;
using System.Collections.Generic;

namespace ElleLia.VF.Tutorial.Logic
{
    public interface ICompendiumController
    {
        public IReadOnlyList<CompendiumEntrySO> Entries
        { get; }

        public event Action<CompendiumEntrySO> OnEntryUnlocked;

        public event Action<CompendiumEntrySO> OnEntryLocked;
    }

    public interface ITutorialSceneManager : ILogicManager<ISceneContainer>
    {
        public TutorialSceneData Data
        { get; }

        public ICompendiumController Compendium
        { get; }

        public TutorialSettlersController Settlers
        { get; }

        public TutorialFlags Flags
        { get; }

        public event Action<TutorialEntrySO> OnTriggerEntry;

        /// <summary>
        /// In the implementation, true discards every pending queued entry and false shows the next
        /// queued one.
        /// </summary>
        public void HandlePanelClosure(bool p_isCompendiumOpened);

        public void SetCompendiumToggling(bool p_flag);
    }

    [System.Flags]
    public enum TutorialFlags
    {
        None = 0,
        Silent = 1 << 0
    }
}
