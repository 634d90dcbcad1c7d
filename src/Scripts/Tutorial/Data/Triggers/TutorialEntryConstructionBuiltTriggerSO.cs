/*
 * Trigger asset that fires once when a construction built from the configured blueprint is
 * completed. Initialize subscribes to the scene construction manager's built event. The handler
 * ignores other blueprints, and on a match it unsubscribes before calling Trigger, so later builds
 * of the same blueprint do not fire it again.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Data
{
    [CreateAssetMenu(menuName = "Definitions/Tutorial/Triggers/Tutorial Entry Construction Trigger", fileName = "Tutorial_Entry_Construction_Trigger")]
    public class TutorialEntryConstructionBuiltTriggerSO : TutorialEntryTriggerSO
    {
        [SerializeField] private ConstructionBlueprintSO _constructionBlueprint;
        private IConstructionSceneManager _constructionManager;

        internal override void Initialize(IObjectContainer p_playerContainer)
        {
            base.Initialize(p_playerContainer);
            _constructionManager = p_playerContainer.Scene.GetElement<IConstructionSceneManager>();
            _constructionManager.OnConstructionBuilt += ConstructionBuiltHandler;
        }

        private void ConstructionBuiltHandler(IConstruction p_construction)
        {
            if (p_construction.Blueprint != _constructionBlueprint)
                return;

            _constructionManager.OnConstructionBuilt -= ConstructionBuiltHandler;
            Trigger();
        }
    }
}
