/*
 * Logic node that invokes a tutorial entry when executed. It does so only in scenes that have a
 * tutorial scene manager and only while the save manager is not loading; otherwise it does
 * nothing.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Tutorial.Data;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Logic
{
    [NodeGroup("Compendium")]
    internal class CompendiumLogicNode : LogicNode
    {
        [SerializeField] private TutorialEntrySO _tutorialEntry;

        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            if (p_playerContainer.Scene.GetElement<ITutorialSceneManager>(false) == null)
                return;

            var saveManager = p_playerContainer.Scene.Project.GetElement<ISaveProjectManager>(true);
            if (saveManager.IsLoading)
                return;

            _tutorialEntry.Invoke();
        }
    }
}
