/*
 * Asset for one tutorial entry: whether it pauses the game, a delay, the linked compendium entry
 * and an optional trigger asset. Initialize subscribes to the trigger before initializing it, so a
 * trigger firing raises OnInvoked with this entry and false. Invoke can also be called directly,
 * for example by a logic node. Dispose tears down the trigger and removes every OnInvoked
 * listener.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Data
{
    [CreateAssetMenu(menuName = "Definitions/Tutorial/Tutorial Entry", fileName = "Tutorial_Entry")]
    public class TutorialEntrySO : DatabaseElementSO
    {
        [SerializeField] private bool _pauseGame = true;
        [SerializeField] private float _delayTime = 1f;
        [SerializeField] private CompendiumEntrySO _compendiumEntry;
        [SerializeField] private TutorialEntryTriggerSO _tutorialTrigger;

        public override string ElementName => name;
        public bool PauseGame => _pauseGame;
        public float DelayTime => _delayTime;
        public CompendiumEntrySO CompendiumEntry => _compendiumEntry;

        internal event System.Action<TutorialEntrySO, bool> OnInvoked;

        internal void Initialize(IObjectContainer p_playerContainer)
        {
            if (_tutorialTrigger != null)
            {
                // Each Initialize adds another handler, so without a Dispose in between one
                // trigger firing would invoke the entry more than once.
                _tutorialTrigger.OnTriggered += () => Invoke();
                _tutorialTrigger.Initialize(p_playerContainer);
            }

            OnInitialize(p_playerContainer);
        }

        internal void Dispose()
        {
            _tutorialTrigger?.Dispose();
            OnInvoked = null;
        }

        internal void Invoke() => OnInvoked?.Invoke(this, false);

        protected virtual void OnInitialize(IObjectContainer p_playerContainer)
        {
        }
    }
}
