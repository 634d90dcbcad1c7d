/*
 * Tests the tutorial entry triggers: collider, construction built, finished interaction, selected
 * interaction, and CompendiumLogicNode. xUnit builds a fresh instance for each test, so the
 * constructor gives every test its own Start, with three entries added after Campfire and Houses.
 * Tests check the order in which entries unlock, the notification count, and that each trigger
 * ignores other colliders, blueprints, definitions and repeats. They also check that the node does
 * nothing while a save is loading or when run outside the game's scene.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Data;
using ElleLia.Core.Save.Data;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Example;
using ElleLia.VF.Tutorial.Logic;
using Xunit;

namespace ElleLia.VF.Tutorial.Tests
{
    public class TriggerTests
    {
        private readonly InteractionDefinitionSO _well = Assets.Asset<InteractionDefinitionSO>("Well");
        private readonly InteractionDefinitionSO _board = Assets.Asset<InteractionDefinitionSO>("Board");
        private readonly CompendiumEntrySO _water = Assets.CompendiumEntry(3, "Water", "Water text.");
        private readonly CompendiumEntrySO _quests = Assets.CompendiumEntry(4, "Quests", "Quest text.");
        private readonly CompendiumEntrySO _map = Assets.CompendiumEntry(5, "Map", "Map text.");
        private readonly Start _start;
        private readonly CompendiumLogicNode _node;

        public TriggerTests()
        {
            // This entry has a null trigger, so only the logic node below can unlock it.
            TutorialEntrySO map = Assets.TutorialEntry(_map, null);
            _start = new Start(true, null,
                Assets.TutorialEntry(_water, Assets.Asset<TutorialEntryInteractionTriggerSO>("Well_Trigger", ("_interactionDefinition", _well))),
                Assets.TutorialEntry(_quests, Assets.Asset<TutorialEntrySelectInteractionTriggerSO>("Board_Trigger", ("_interactionDefinition", _board))),
                map);
            _node = Assets.Asset<CompendiumLogicNode>("Map_Node", ("_tutorialEntry", map));
        }

        [Fact]
        public void EachTriggerFiresItsEntry_UnlockingItsCompendiumEntryAndNotifying()
        {
            Game game = _start.Game;

            // Fires every trigger kind once. Compendium entries are expected in this unlock order,
            // each with one notification.
            game.EnterTrigger("Campfire_Area");
            game.Construction.Build(_start.HouseBlueprint);
            game.Interaction.Finish(new InteractableObjectManager(_well));
            game.Interaction.Select(new InteractableObjectManager(_board));
            new Quest(game.Project.Player).Execute(_node);

            Assert.Equal(new[] { _start.Campfire, _start.Houses, _water, _quests, _map }, game.Tutorial.Compendium.Entries);
            Assert.Equal(5, _start.Count("[Notification] New compendium entry unlocked"));
        }

        [Fact]
        public void OtherCollidersBlueprintsAndDefinitionsChangeNothing_AndAnEntryUnlocksOnce()
        {
            Game game = _start.Game;

            game.EnterTrigger("Forest_Area");
            game.Construction.Build(Assets.Asset<ConstructionBlueprintSO>("Farm_Blueprint"));
            // The board and well are used with the opposite actions here. The water entry needs a
            // finished well interaction, and the quests entry needs a selected board, so neither
            // fires.
            game.Interaction.Finish(new InteractableObjectManager(_board));
            game.Interaction.Select(new InteractableObjectManager(_well));
            Assert.Empty(game.Tutorial.Compendium.Entries);

            // Repeating the collider and the node still unlocks each entry once, giving two
            // notifications in total.
            game.EnterTrigger("Campfire_Area");
            game.EnterTrigger("Campfire_Area");
            new Quest(game.Project.Player).Execute(_node);
            new Quest(game.Project.Player).Execute(_node);

            Assert.Equal(new[] { _start.Campfire, _map }, game.Tutorial.Compendium.Entries);
            Assert.Equal(2, _start.Count("[Notification]"));
        }

        [Fact]
        public void CompendiumLogicNodeDoesNothingWhileLoadingOrWithoutATutorialManager()
        {
            Game game = _start.Game;
            Quest quest = new Quest(game.Project.Player);
            // Runs the node from a load callback, so it executes while Load is in progress.
            game.Save.SubscribeRegister(Assets.Asset<SaveContainerElementRefSO>("Quest_Save_Ref"), _ => { }, _ => quest.Execute(_node));

            game.Save.Load(game.Save.Save());
            // Runs the node in a quest whose container sits in a new SceneContainer rather than
            // the game's scene.
            new Quest(new ObjectContainer(game.Player, new SceneContainer(game.Project))).Execute(_node);

            Assert.Empty(game.Tutorial.Compendium.Entries);
        }
    }
}
