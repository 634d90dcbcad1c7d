/*
 * Tests compendium unlocking across save and load, the tracking of settlers on tutorial
 * workplaces, and the trigger quest node. Each test builds a new Start, which redirects console
 * output so that notifications can be counted as text. Save and load tests check that entries
 * restored or unlocked during a load stay silent, and that later entries still notify and appear
 * in the popup. Settler tests set up workplaces in a particular order before running a
 * SwitchDialogueByActorLogicNode, then check which workplace is recorded per actor and which
 * interlocutor receives the dialogue.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Data;
using ElleLia.Core.Save.Data;
using ElleLia.VF.Dialogues.Data;
using ElleLia.VF.Dialogues.Logic;
using ElleLia.VF.Save.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Example;
using ElleLia.VF.Tutorial.Logic;
using UnityEngine;
using Xunit;

namespace ElleLia.VF.Tutorial.Tests
{
    public class SaveSettlersQuestTests
    {
        [Fact]
        public void LoadingASaveIntoAFreshSceneUnlocksItsEntriesSilently_ThenEntriesNotifyAndShowAgain()
        {
            Start start = new Start();
            // Unlocks Campfire and writes the first notification before the save is taken, so that
            // the save holds one unlocked entry.
            start.Game.EnterTrigger("Campfire_Area");
            SaveGame save = start.Game.Save.Save();

            // Reloads the scene before Load, so the save is applied to a fresh tutorial state
            // rather than the one that already has Campfire.
            start.Game.LoadScene();
            start.Game.Tutorial.SetCompendiumToggling(true);
            start.Game.Save.Load(save);

            Assert.Equal(new[] { start.Campfire }, start.Game.Tutorial.Compendium.Entries);
            // The count stays at 1 because that notification came from the trigger at the start;
            // loading adds none.
            Assert.Equal(1, start.Count("[Notification]"));
            Assert.Equal(TutorialFlags.None, start.Game.Tutorial.Flags);

            // Re-entering the campfire collider after loading must open no popup, which shows the
            // restored entry counts as already unlocked.
            start.Game.EnterTrigger("Campfire_Area");
            start.Game.Advance(1.5f);
            Assert.False(start.Game.Popup.IsActive);

            start.Game.Construction.Build(start.HouseBlueprint);
            start.Game.Advance(1.5f);
            // Building the house after the load raises the count to 2, so the load does not leave
            // notifications muted, and element 7 of the popup panel lists only the new entry.
            Assert.Equal(2, start.Count("[Notification]"));
            Assert.Equal(new[] { "Houses" }, Start.Shown(start.Game.Popup, 7));
        }

        [Fact]
        public void NoNotificationWhileTheManagerIsSilent()
        {
            Start start = new Start();
            // The load callback for this reference enters the campfire collider, so the entry
            // unlocks while Load is still running.
            start.Game.Save.SubscribeRegister(Assets.Asset<SaveContainerElementRefSO>("Other_Save_Ref"), _ => { }, _ => start.Game.EnterTrigger("Campfire_Area"));

            start.Game.Save.Load(start.Game.Save.Save());

            Assert.Equal(new[] { start.Campfire }, start.Game.Tutorial.Compendium.Entries);
            // The entry unlocked, but during the load, so no notification is written.
            Assert.Equal(0, start.Count("[Notification]"));
        }

        /// <summary>
        /// Adds the workplace and interlocutor elements to the container before constructing
        /// SettlerAiManager over it, and returns all three so tests can set the workplace and read
        /// the assigned dialogue.
        /// </summary>
        private static (WorkplaceAiManager Workplace, InterlocutorInteractableManager Interlocutor, SettlerAiManager Settler) Settler(Game p_game)
        {
            ObjectContainer container = new ObjectContainer(new GameObject("Settler"), p_game.Scene);
            WorkplaceAiManager workplace = new WorkplaceAiManager(container);
            InterlocutorInteractableManager interlocutor = new InterlocutorInteractableManager();
            container.AddElement(workplace);
            container.AddElement(interlocutor);
            return (workplace, interlocutor, new SettlerAiManager(container));
        }

        [Fact]
        public void SettlerOnATutorialWorkplaceIsRecordedUnderItsActor_AndTheNodeGivesItTheDialogue()
        {
            ProductionObjectConfigSO mill = Assets.Asset<ProductionObjectConfigSO>("Mill");
            Start start = new Start(true, new[] { new TutorialSettler { WorkplaceConfig = mill, Dialogue = new DialogueReference { Actor = "Miller" } } });
            var settler = Settler(start.Game);
            // This is a different instance from the one in the Start config, so Assert.Same below
            // proves the node assigns its own reference.
            DialogueReference dialogue = new DialogueReference { Actor = "Miller" };

            start.Game.Settlement.AddSettler(settler.Settler);
            settler.Workplace.SetWorkplace(new ProductionObject(mill));
            // Runs only after the settler is added and placed on a mill, so recording must already
            // have happened when the workplace was set.
            new Quest(start.Game.Project.Player).Execute(Assets.Asset<SwitchDialogueByActorLogicNode>("Node", ("_dialogueReference", dialogue)));

            Assert.Same(settler.Workplace, start.Game.Tutorial.Settlers.SelectedSettlers["Miller"]);
            Assert.Same(dialogue, settler.Interlocutor.DialogueReference);
        }

        [Fact]
        public void RemovedSettlersAndOtherWorkplacesAreNotRecorded_AnActorWithoutASettlerChangesNothing_ASettlerMovedToTheWorkplaceLaterIs_AndAConfigRecordsOneSettler()
        {
            ProductionObjectConfigSO mill = Assets.Asset<ProductionObjectConfigSO>("Mill");
            Start start = new Start(true, new[] { new TutorialSettler { WorkplaceConfig = mill, Dialogue = new DialogueReference { Actor = "Miller" } } });
            var removed = Settler(start.Game);
            var farmer = Settler(start.Game);

            start.Game.Settlement.AddSettler(removed.Settler);
            start.Game.Settlement.RemoveSettler(removed.Settler);
            // The mill workplace is set after removal, so this settler must not be recorded.
            removed.Workplace.SetWorkplace(new ProductionObject(mill));
            start.Game.Settlement.AddSettler(farmer.Settler);
            farmer.Workplace.SetWorkplace(new ProductionObject(Assets.Asset<ProductionObjectConfigSO>("Farm")));
            new Quest(start.Game.Project.Player).Execute(Assets.Asset<SwitchDialogueByActorLogicNode>("Node", ("_dialogueReference", new DialogueReference { Actor = "Miller" })));

            // Nothing is recorded, so the node finds no Miller and assigns no dialogue to either
            // interlocutor.
            Assert.Empty(start.Game.Tutorial.Settlers.SelectedSettlers);
            Assert.Null(removed.Interlocutor.DialogueReference);
            Assert.Null(farmer.Interlocutor.DialogueReference);

            var secondMiller = Settler(start.Game);
            start.Game.Settlement.AddSettler(secondMiller.Settler);
            // The farmer moves to a mill after the node has run and is recorded then. The second
            // miller, placed afterwards, does not replace it.
            farmer.Workplace.SetWorkplace(new ProductionObject(mill));
            secondMiller.Workplace.SetWorkplace(new ProductionObject(mill));
            Assert.Same(farmer.Workplace, start.Game.Tutorial.Settlers.SelectedSettlers["Miller"]);
        }

        [Fact]
        public void TriggerQuestNodeProgressesOnItsColliderOnly_WhileEnabled_WithTheTriggerNameInItsObjective()
        {
            Start start = new Start();
            Quest quest = new Quest(start.Game.Project.Player);
            TriggerQuestNode node = Assets.Asset<TriggerQuestNode>("Node",
                ("_triggerName", "Well_Area"),
                ("_localizedTriggerName", Assets.Localized("Well_Area", "the well")),
                ("_objective", Assets.Localized("Objective", "Go to {0}")));

            // Only the Well_Area entry between Enable and Disable counts. Campfire_Area is another
            // collider, and the last entry comes after Disable, so Progress is 1.
            quest.Enable(node);
            start.Game.EnterTrigger("Campfire_Area");
            start.Game.EnterTrigger("Well_Area");
            quest.Disable(node);
            start.Game.EnterTrigger("Well_Area");

            Assert.Equal(1, quest.Progress);
            // The {0} in the objective is filled with the localized trigger name, giving "Go to
            // the well".
            Assert.Equal("Go to the well", node.Objective);
        }
    }
}
