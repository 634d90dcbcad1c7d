/*
 * Trigger asset that fires once when the player enters a collider whose object name equals the
 * configured name. Initialize takes the trigger receiver component from the player's game object
 * and subscribes to it. A match unsubscribes before calling Trigger. The name comparison is exact
 * and case-sensitive.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Tutorial.Logic;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Data
{
    [CreateAssetMenu(menuName = "Definitions/Tutorial/Triggers/Tutorial Entry World Trigger", fileName = "Tutorial_Entry_World_Trigger")]
    public class TutorialEntryWorldTriggerSO : TutorialEntryTriggerSO
    {
        [SerializeField] private string _triggerName;
        private TriggerObjectReceiver _triggerReceiver;

        internal override void Initialize(IObjectContainer p_playerContainer)
        {
            base.Initialize(p_playerContainer);
            _triggerReceiver = p_playerContainer.GameObject.GetComponent<TriggerObjectReceiver>();
            _triggerReceiver.OnTriggerEntered += TriggerEnteredHandler;
        }

        private void TriggerEnteredHandler(Collider p_collider)
        {
            if (p_collider.name != _triggerName)
                return;

            _triggerReceiver.OnTriggerEntered -= TriggerEnteredHandler;
            Trigger();
        }
    }
}
