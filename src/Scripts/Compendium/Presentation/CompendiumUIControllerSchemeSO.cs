/*
 * Scheme asset that builds the compendium panel controller, passing the base panel data by
 * reference along with a sound collection set in the inspector.
 */
using AK.Wwise;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.UI.Presentation;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/Tutorial/Compendium Controller Scheme")]
    public class CompendiumUIControllerSchemeSO : SubpanelUIControllerSchemeSO
    {
        [SerializeField] private CompendiumUISFXCollection _sfxCollection;
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData) => new CompendiumUIController(ref p_baseData, _sfxCollection);
    }

    /// <summary>
    /// Sound events for entry button clicks and scrollbar buttons, handed to the compendium panel
    /// controller.
    /// </summary>
    [System.Serializable]
    public class CompendiumUISFXCollection
    {
        public AK.Wwise.Event EntryButtonSFX;
        public AK.Wwise.Event ScrollbarButtonSFX;
    }
}
