/*
 * Declares the state of the partial class TutorialInformationUIController. The fields marked
 * readonly, among them the input, audio and save managers, four Wwise sound events, the camera and
 * the tab element, can be assigned only in a constructor or field initializer, so they stay fixed
 * once the controller exists. The rest, from the later-set managers, buttons and activation
 * controller to the current tutorial entry and three bool flags, can change afterwards.
 */
namespace ElleLia.VF.Tutorial.Presentation
{
    using ElleLia.Core.Audio.Logic;
    using ElleLia.Core.Input.Logic;
    using ElleLia.Core.Management.Logic;
    using ElleLia.Core.Time.Logic;
    using ElleLia.Core.UI.Data;
    using ElleLia.Core.UI.Logic;
    using ElleLia.VF.Save.Logic;
    using ElleLia.VF.Tutorial.Data;
    using ElleLia.VF.Tutorial.Logic;
    using ElleLia.VF.UI.Logic;

    using UnityEngine;
    using UnityEngine.UI;

    public partial class TutorialInformationUIController
    {
        private readonly IInputSceneManager _inputSceneManager;
        private readonly ISceneAudioManager _audioManager;
        private readonly ISaveProjectManager _saveProjectManager;
        private readonly UiElement _tabs;

        private readonly AK.Wwise.Event _compendiumOpenSFX;
        private readonly AK.Wwise.Event _closeButtonSFX;
        private readonly AK.Wwise.Event _pageButtonSFX;
        private readonly AK.Wwise.Event _panelOpenSFX;

        private readonly Camera _currentCamera;
        private readonly CompendiumPresentation.Entry _compendiumEntry;

        private ITimeProjectManager _timeManager;
        private ITutorialSceneManager _tutorialManager;
        private IUiSceneManager _uiSceneManager;
        private ICoroutinesSceneManager _coroutinesManager;
        private Button _buttonClose;
        private Button _buttonCompendium;
        private PanelActivationCoroutineController _activityController;

        private TutorialEntrySO _currentEntry;
        private bool _returnToCompendium;
        private bool _isClosedByCloseButton;
        private bool _isGamePaused;
    }
}
