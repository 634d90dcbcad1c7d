/*
 * Scheme asset that builds the tutorial information panel controller, passing the base panel data
 * by reference and four sound events set in the inspector.
 */
using AK.Wwise;
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/Tutorial/Tutorial Information Controller Scheme", fileName = "Tutorial_Information_Controller_Scheme")]
    public class TutorialInformationUIControllerSchemeSO : PanelControllerSchemeSO
    {
        [SerializeField] private AK.Wwise.Event _compendiumOpenSFX;
        [SerializeField] private AK.Wwise.Event _closeButtonSFX;
        [SerializeField] private AK.Wwise.Event _pageButtonSFX;
        [SerializeField] private AK.Wwise.Event _panelOpenSFX;

        /// <summary>
        /// The sounds are passed in a fixed order: compendium open, close button, page button,
        /// panel open.
        /// </summary>
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData) =>
            new TutorialInformationUIController(ref p_baseData, _compendiumOpenSFX, _closeButtonSFX, _pageButtonSFX, _panelOpenSFX);
    }
}
