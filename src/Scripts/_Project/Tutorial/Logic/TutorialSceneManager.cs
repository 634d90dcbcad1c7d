/*
 * Runs the tutorial in a scene. Each tutorial entry asset is initialized with the player. When an
 * entry is triggered, it unlocks its compendium entry and, after its delay, is handed to listeners
 * of OnTriggerEntry. Only one entry is current at a time: triggers that arrive while one is
 * showing, or while the entrance animation plays, wait in a queue that HandlePanelClosure or the
 * animation's end drains. Unlocked compendium IDs are written to and read from the scene save
 * register, and loading sets the Silent flag so restored unlocks print no notification.
 * InitializeElement must run before the other members, since it fetches the scene managers and
 * builds the settlers controller.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Management.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Data;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Entrance.Logic;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Logic
{
    public class TutorialSceneManager : LogicManager<ISceneContainer>, ITutorialSceneManager
    {
        private readonly TutorialEntriesDatabaseSO _database;
        private readonly ICoroutinesProjectManager _coroutinesManager;
        private readonly ISaveProjectManager _saveProjectManager;

        private readonly TutorialSceneData _data;
        private readonly TutorialEntrySO[] _entries;

        /// <summary>
        /// Entries waiting to be shown. They are added while the entrance animation plays or
        /// another entry is current, and removed one at a time as panels close.
        /// </summary>
        private readonly System.Collections.Generic.Queue<TutorialEntrySO> _tutorialEntryQueue;

        private INotificationSceneManager _notificationSceneManager;
        private ISaveSceneManager _saveSceneManager;
        private ISettlementAiSceneManager _settlementAiSceneManager;

        private readonly CompendiumController _compendiumController;

        private TutorialSettlersController _settlersController;

        private TutorialFlags _flags;
        private bool _isCompendiumTogglingEnabled;
        /// <summary>
        /// Starts true and is false only between the entrance animation's start and end events.
        /// </summary>
        private bool _isEnabled = true;
        /// <summary>
        /// The entry whose delayed trigger is running or whose panel is open; null means a new
        /// trigger may start at once.
        /// </summary>
        private TutorialEntrySO _currentEntry;

        public TutorialSceneData Data
            => _data;

        public ICompendiumController Compendium
            => _compendiumController;

        public TutorialSettlersController Settlers
            => _settlersController;

        public bool IsCompendiumTogglingEnabled
            => _isCompendiumTogglingEnabled;

        public TutorialFlags Flags
            => _flags;

        public event Action<TutorialEntrySO> OnTriggerEntry;

        public TutorialSceneManager(ISceneContainer p_container, TutorialSceneData p_data) : base(p_container)
        {
            _data = p_data;

            _database = Container.Project.Databases.GetElement<TutorialEntriesDatabaseSO>();
            _coroutinesManager = Container.Project.GetElement<ICoroutinesProjectManager>();
            _saveProjectManager = Container.Project.GetElement<ISaveProjectManager>();

            // Copied to an array so DisposeElement iterates the same entries that
            // InitializeCompendiumEntries initialized.
            _entries = _database.Elements.ToArray();

            _compendiumController = new CompendiumController();
            _tutorialEntryQueue = new System.Collections.Generic.Queue<TutorialEntrySO>();
        }

        public void InitializeElement()
        {
            _notificationSceneManager = Container.GetElement<INotificationSceneManager>();
            _saveSceneManager = Container.GetElement<ISaveSceneManager>();
            _settlementAiSceneManager = Container.GetElement<ISettlementAiSceneManager>();

            // Save and Load are tied to _data.SaveRef; DisposeElement unsubscribes with the same
            // reference and methods.
            _saveSceneManager.SubscribeRegister(_data.SaveRef,
                                                Save,
                                                Load);

            _settlersController = new TutorialSettlersController(_data.Settlers, _settlementAiSceneManager);

            _compendiumController.OnEntryUnlocked += EntryUnlockedHandler;

            _saveProjectManager.OnPostGameplayLoad += PostLoadGameHandler;

            InitializeCompendiumEntries();
            InitializeEntranceAnimation();
        }

        public void DisposeElement()
        {
            _compendiumController.Dispose();
            _settlersController.Dispose();

            // Stops the coroutines registered under this manager as owner, which includes any
            // pending DelayTriggerEntry delays.
            _coroutinesManager.StopAllCoroutines(this);

            foreach (TutorialEntrySO entrySO in _entries)
            {
                entrySO.Dispose();
            }

            _tutorialEntryQueue.Clear();

            _saveProjectManager.OnPostGameplayLoad -= PostLoadGameHandler;

            _saveSceneManager.UnsubscribeRegister(_data.SaveRef,
                                                  Save,
                                                  Load);

            // Clearing the event drops every subscriber, so the disposed manager keeps no
            // references to UI listeners.
            OnTriggerEntry = null;
        }

        private void InitializeCompendiumEntries()
        {
            _entries.Reverse();

            IObjectContainer player = Container.Project.Player;

            foreach (TutorialEntrySO entry in _entries)
            {
                // Each entry reports its own trigger through OnInvoked, which routes into
                // EntryTriggeredHandler.
                entry.OnInvoked += EntryTriggeredHandler;

                entry.Initialize(player);
            }
        }

        private void InitializeEntranceAnimation()
        {
            ITutorialEntranceSceneManager entranceSceneManager = Container.GetElement<ITutorialEntranceSceneManager>();
            // While the entrance animation runs, triggers are queued instead of shown. When it
            // ends, the first queued entry is replayed with the queued flag set.
            entranceSceneManager.OnAnimationStarted += () => { _isEnabled = false; };
            entranceSceneManager.OnAnimationEnded += () =>
                                                     {
                                                         _isEnabled = true;

                                                         if (_tutorialEntryQueue.Count > 0)
                                                         {
                                                             EntryTriggeredHandler(_tutorialEntryQueue.Dequeue(), true);
                                                         }
                                                     };
        }

        public void SetCompendiumToggling(bool p_flag)
        {
            _isCompendiumTogglingEnabled = p_flag;
        }

        public void HandlePanelClosure(bool p_isCleared)
        {
            // Clearing the current entry first lets the replayed entry below pass the null check
            // in EntryTriggeredHandler and start its delay.
            _currentEntry = null;

            if (p_isCleared)
            {
                _tutorialEntryQueue.Clear();

                return;
            }

            if (_tutorialEntryQueue.Count > 0)
            {
                EntryTriggeredHandler(_tutorialEntryQueue.Dequeue(), true);
            }
        }

        private void EntryUnlockedHandler(CompendiumEntrySO p_entry)
        {
            // Set during Load so unlocks restored from a save print no notification;
            // PostLoadGameHandler resets it.
            if (Flags.HasFlag(TutorialFlags.Silent))
            {
                return;
            }

            _notificationSceneManager.Print(new DefaultNotification(_data.NotificationText, _data.NotificationIcon));
        }

        private void EntryTriggeredHandler(TutorialEntrySO p_entry, bool p_queuedTrigger)
        {
            // Unlock runs for every trigger, even when the entry is then dropped or queued, so the
            // compendium gains the entry whether or not its panel is shown.
            bool unlocked = _compendiumController.Unlock(p_entry.CompendiumEntry);

            // A replayed queue entry carries true here, so it is not dropped if Unlock returns
            // false on its second pass.
            if (unlocked || p_queuedTrigger)
            {
                // With toggling disabled the trigger is dropped outright rather than queued, so it
                // never shows later.
                if (!_isCompendiumTogglingEnabled)
                {
                    return;
                }

                if (_isEnabled && _currentEntry == null)
                {
                    _currentEntry = p_entry;
                    _coroutinesManager.StartCoroutine(DelayTriggerEntry(p_entry), this);
                }
                else
                {
                    _tutorialEntryQueue.Enqueue(p_entry);
                }
            }
        }

        /// <summary>
        /// Waits the entry's DelayTime and disposes the entry. It then raises OnTriggerEntry for
        /// that entry, and then for every entry still in the queue; the queued entries are raised
        /// without being dequeued.
        /// </summary>
        private IEnumerator DelayTriggerEntry(TutorialEntrySO p_entry)
        {
            yield return new WaitForSeconds(p_entry.DelayTime);

            p_entry.Dispose();

            OnTriggerEntry?.Invoke(p_entry);

            if (_tutorialEntryQueue.Count > 0)
            {
                foreach (TutorialEntrySO tutorialEntrySO in _tutorialEntryQueue)
                {
                    tutorialEntrySO.Dispose();

                    OnTriggerEntry?.Invoke(tutorialEntrySO);
                }
            }
        }

        private void PostLoadGameHandler()
        {
            // Resets the Silent flag set by Load and drops any pending delays and queued entries
            // from before the load.
            _flags = TutorialFlags.None;

            _coroutinesManager.StopAllCoroutines(this);

            _tutorialEntryQueue.Clear();
        }

        private void Save(ISaveRegisterController p_register)
        {
            // Key 0u must match the one Load reads, and both calls pass true.
            p_register.SetValue(0u, _compendiumController.Entries.Select((x) => x.ElementID).ToArray(), true);
        }

        private void Load(ILoadRegisterController p_register)
        {
            _flags = TutorialFlags.Silent;

            UintID[] cmpEntriesIDs = p_register.GetValue<UintID[]>(0u, true);

            // Each ID is resolved against the project databases and unlocked again; with Silent
            // set, EntryUnlockedHandler prints nothing.
            foreach (UintID cmpEntryID in cmpEntriesIDs)
            {
                CompendiumEntrySO cmpEntry = Container.Project.Databases.GetDatabaseElement<CompendiumEntrySO>(cmpEntryID, true);

                _compendiumController.Unlock(cmpEntry);
            }
        }
    }
}
