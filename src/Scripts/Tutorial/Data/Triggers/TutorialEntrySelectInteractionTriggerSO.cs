/*
 * Trigger asset that fires once when the player selects an interactable whose definition matches
 * the configured one, before any interaction finishes. Initialize subscribes to the player
 * interaction manager's select event. A match removes the handler and then calls Trigger, so later
 * selections have no effect. The raycast hit is not used.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Data
{
    [CreateAssetMenu(menuName = "Definitions/Tutorial/Triggers/Tutorial Entry Select Interaction Trigger", fileName = "Tutorial_Entry_Select_Interaction_Trigger")]
    public class TutorialEntrySelectInteractionTriggerSO : TutorialEntryTriggerSO
    {
        [SerializeField] private InteractionDefinitionSO _interactionDefinition;
        private IInteractionPlayerManager _interactionManager;

        internal override void Initialize(IObjectContainer p_playerContainer)
        {
            base.Initialize(p_playerContainer);
            _interactionManager = p_playerContainer.GetElement<IInteractionPlayerManager>();
            _interactionManager.OnSelectInteractable += InteractionSelectedHandler;
        }

        private void InteractionSelectedHandler(IInteractableObjectManager p_interactableManager, RaycastHit p_raycastHit)
        {
            if (p_interactableManager.InteractionDefinition != _interactionDefinition)
                return;

            _interactionManager.OnSelectInteractable -= InteractionSelectedHandler;
            Trigger();
        }
    }
}
