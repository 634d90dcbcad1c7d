/*
 * Logic node that replaces the dialogue of the settler selected for the reference's actor.
 * Initialize caches the tutorial settlers controller from the scene's tutorial manager. Execute
 * looks up that actor's settler workplace, gets its interlocutor manager and hands it the dialogue
 * reference. If there is no settler for the actor or no manager, the step ends without effect.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Dialogues.Data;
using ElleLia.VF.Tutorial.Logic;
using UnityEngine;

namespace ElleLia.VF.Dialogues.Logic
{
    public class SwitchDialogueByActorLogicNode : LogicNode
    {
        [SerializeField] private DialogueReference _dialogueReference;

        private TutorialSettlersController _settlersController;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _settlersController = p_playerContainer.Scene.GetElement<ITutorialSceneManager>(true).Settlers;
        }

        protected override void OnExecute(IObjectContainer p_playerContainer) => ChangeInterlocutorDialogue();

        private void ChangeInterlocutorDialogue()
        {
            if (!_settlersController.SelectedSettlers.TryGetValue(_dialogueReference.Actor, out var settlerWorkplace))
                return;

            var interactableAi = settlerWorkplace.Container.GetElement<IInterlocutorInteractableManager>(false);
            if (interactableAi == null)
                return;

            interactableAi.SetDialogueReference(_dialogueReference);
        }
    }
}
