/*
 * Quest node that reports progress when the player enters a collider with a given name. Initialize
 * caches the trigger receiver from the player's game object and must run before enabling. Enabling
 * subscribes and disabling unsubscribes, so only an enabled node reacts, and it reports on every
 * matching entry. The localized trigger name is the single argument for the quest text, and the
 * save id is null.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Data;
using ElleLia.Core.Quests.Logic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Tutorial.Logic
{
    public class TriggerQuestNode : QuestNode
    {
        [SerializeField] private string _triggerName;
        [SerializeField] private LocalizedString _localizedTriggerName;
        private TriggerObjectReceiver _triggerReceiver;

        private static readonly string _key = "trigger";
        
        protected override void OnInitialize(IObjectContainer p_playerContainer) => _triggerReceiver = p_playerContainer.GameObject.GetComponent<TriggerObjectReceiver>();

        protected override void OnEnabled(IObjectContainer p_playerContainer) => _triggerReceiver.OnTriggerEntered += TriggerEnteredHandler;

        protected override void OnDisabled(IObjectContainer p_playerContainer) => _triggerReceiver.OnTriggerEntered -= TriggerEnteredHandler;

        private void TriggerEnteredHandler(Collider p_collider)
        {
            if (p_collider.name != _triggerName)
                return;

            PublishOnProcess();
        }

        protected override object[] GetLocalizedArgs() => new object[] {_localizedTriggerName.GetLocalizedString()};

        protected override string SaveRegisterGuid() => null;
    }
}
