/*
 * Shows tutorial entries in a popup panel with tabs. Each entry the tutorial manager triggers
 * becomes a tab, and the first one since the last closure fills the compendium-entry view. The
 * panel opens once the activation controller reports it is ready, unless the tutorial flags
 * include Silent. Activation wires up the buttons and the escape input, and pauses time if the
 * entry asks for it. Deactivation undoes these steps and resumes time. It then either hands the
 * current entry to the compendium panel or reports the closure to the tutorial manager, and
 * finally clears the entry and the tabs.
 */
namespace ElleLia.VF.Tutorial.Presentation
{
    using System.Collections.Generic;

    using ElleLia.Core.Architecture.Data;
    using ElleLia.Core.Audio.Logic;
    using ElleLia.Core.Input.Logic;
    using ElleLia.Core.Management.Logic;
    using ElleLia.Core.Time.Data;
    using ElleLia.Core.Time.Logic;
    using ElleLia.Core.UI.Logic;
    using ElleLia.VF.Save.Logic;
    using ElleLia.VF.Tutorial.Data;
    using ElleLia.VF.Tutorial.Logic;
    using ElleLia.VF.UI.Logic;
    using ElleLia.VF.UI.Presentation;

    using UnityEngine;
    using UnityEngine.UI;

    using Object = UnityEngine.Object;

    /// <summary>
    /// Controller of the <see cref="TutorialInformationUIController"/>.
    /// </summary>
    public partial class TutorialInformationUIController : PanelController
    {
        /// <summary>
        /// Resolves the input, audio and save managers when the panel is built. PanelElements 2 to
        /// 6 feed the compendium entry view, and PanelElements 7 is the tab container that receives
        /// runtime tab elements.
        /// </summary>
        public TutorialInformationUIController(ref PanelControllerBaseData p_baseData, AK.Wwise.Event p_compendiumButtonSFX, AK.Wwise.Event p_closeButtonSFX, AK.Wwise.Event p_pageButtonSFX, AK.Wwise.Event p_panelOpenSFX)
            : base(ref p_baseData)
        {
            _inputSceneManager = SceneContainer.GetElement<IInputSceneManager>(true);
            _audioManager = SceneContainer.GetElement<ISceneAudioManager>(true);
            _saveProjectManager = SceneContainer.Project.GetElement<ISaveProjectManager>(true);
            _tabs = this.PanelReferences.PanelElements[7];

            _compendiumOpenSFX = p_compendiumButtonSFX;
            _closeButtonSFX = p_closeButtonSFX;
            _pageButtonSFX = p_pageButtonSFX;
            _panelOpenSFX = p_panelOpenSFX;

            _currentCamera = Camera.main;

            // Adds a callback that returns whether this panel is active, so the input manager can
            // ask it whether UI input should be enabled.
            _inputSceneManager.EnableUiInput += () => this.IsActive;

            _compendiumEntry = new CompendiumPresentation.Entry(this.PanelReferences.PanelElements[2], this.PanelReferences.PanelElements[3], this.PanelReferences.PanelElements[4], this.PanelReferences.PanelElements[5], this.PanelReferences.PanelElements[6]);
        }

        /// <inheritdoc />
        public override void OnStart()
        {
            // The time, tutorial, UI and coroutine managers, plus the buttons and the activation
            // controller, are fetched here. ActivationLogic and the trigger handler use them, so
            // OnStart must run before the first activation or trigger.
            _timeManager = SceneContainer.Project.GetElement<ITimeProjectManager>(true);
            _tutorialManager = SceneContainer.GetElement<ITutorialSceneManager>(true);
            _uiSceneManager = SceneContainer.GetElement<IUiSceneManager>(true);
            _coroutinesManager = SceneContainer.GetElement<ICoroutinesSceneManager>(true);
            _buttonClose = this.PanelReferences.PanelElements[1].GetReference<Button>("Btn_Close");
            _buttonCompendium = this.PanelReferences.PanelElements[1].GetReference<Button>("Btn_Compendium");
            _activityController = this.PanelReferences.PanelElements[1].GetReference<PanelActivationCoroutineController>("Activation_Controller");

            // Both subscriptions are removed in OnDispose.
            _tutorialManager.OnTriggerEntry += TriggerTutorialEntryHandler;
            _saveProjectManager.OnPostGameplayLoad += PostLoadGameHandler;
        }

        /// <inheritdoc />
        public override void OnDispose()
        {
            _tutorialManager.OnTriggerEntry -= TriggerTutorialEntryHandler;
            _saveProjectManager.OnPostGameplayLoad -= PostLoadGameHandler;
        }

        /// <inheritdoc />
        public override void ActivationLogic()
        {
            base.ActivationLogic();

            _buttonClose.onClick.AddListener(ClickedCloseHandler);
            _buttonCompendium.onClick.AddListener(ClickedCompendiumHandler);
            SetCursorAvailability(true);

            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed += InputEscapeHandler;

            // With no current entry, the buttons and escape input are still wired, but time is
            // never paused.
            if (_currentEntry == null)
            {
                return;
            }

            if (_currentEntry.PauseGame)
            {
                // Records that this panel paused time, so DeactivationLogic restores
                // TimeMode.Normal only in that case.
                _isGamePaused = true;
                _timeManager.SetTimeMode(TimeMode.Paused);
            }
        }

        /// <inheritdoc />
        public override void PreActivationLogic()
        {
            base.PreActivationLogic();
            // Cleared on every opening, so only a compendium click during this showing sends the
            // player to the compendium on close.
            _returnToCompendium = false;
        }

        /// <inheritdoc />
        public override void DeactivationLogic()
        {
            base.DeactivationLogic();

            _compendiumEntry.OnReset();
            _buttonClose.onClick.RemoveListener(ClickedCloseHandler);
            _buttonCompendium.onClick.RemoveListener(ClickedCompendiumHandler);
            // Drops any ShowTutorialEntry subscription still attached from
            // TriggerTutorialEntryHandler.
            _activityController.OnReadyToBeActivated -= ShowTutorialEntry;

            _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= InputEscapeHandler;

            if (_isGamePaused)
            {
                _isGamePaused = false;
                _timeManager.SetTimeMode(TimeMode.Normal);
            }

            // The compendium route reports closure with true, opens the player panels over 0.25
            // seconds and switches them to the compendium subpanel. It must run before
            // _currentEntry is cleared below, because it loads that entry into the compendium.
            if (_returnToCompendium)
            {
                PlayerPanelsUIController playerPanels = _uiSceneManager.GetPanel<PlayerPanelsUIController>();
                CompendiumUIController compendium = _uiSceneManager.GetPanel<CompendiumUIController>();

                if (compendium != null && playerPanels != null)
                {
                    _tutorialManager.HandlePanelClosure(true);

                    playerPanels.ShowHidePanel(true, 0.250f, false);
                    playerPanels.SwitchSubpanel(compendium);

                    if (_currentEntry != null)
                    {
                        compendium.LoadEntryFromPopup(_currentEntry.CompendiumEntry);
                    }
                }
                else
                {
                    Debug.LogError("Failed to find Player Panels!!");
                }
            }
            else
            {
                // On the normal route, closure is reported with whether the close button or escape
                // was used.
                _tutorialManager.HandlePanelClosure(_isClosedByCloseButton);
                this.HideCursorOnHUDOnly();
            }

            // Resetting these means the next trigger counts as a first entry again, so its tab is
            // selected and shown.
            _currentEntry = null;
            _isClosedByCloseButton = false;
            _tabs.DestroyAllRuntimeElements();
        }

        private void ClickedCloseHandler()
        {
            _audioManager.Post(_closeButtonSFX, _currentCamera.gameObject);
            // Escape input also reaches here. DeactivationLogic reads the flag.
            _isClosedByCloseButton = true;
            ShowHidePanel(false);
        }

        private void HideCursorOnHUDOnly()
        {
            List<PanelController> stackedPanels = _uiSceneManager.GetActivePanels();
            // For example, an active stack of just [HUD] hides the cursor, while [HUD, another
            // panel] leaves it visible.
            if (stackedPanels.Count == 1 && stackedPanels[0] is HUDPanelController)
            {
                SetCursorAvailability(false);
            }
        }

        private void ClickedCompendiumHandler()
        {
            _audioManager.Post(_compendiumOpenSFX, _currentCamera.gameObject);

            // Flag to Return to Compendium
            _returnToCompendium = true;
            ShowHidePanel(false);
        }

        private void InputEscapeHandler()
        {
            this.ClickedCloseHandler();
        }

        private void TriggerTutorialEntryHandler(TutorialEntrySO p_entry)
        {
            // Only the first trigger since closure selects its tab and replaces the displayed
            // entry. Later triggers just add tabs and leave the current view unchanged.
            this.AddTab(p_entry, _currentEntry == null);

            if (_currentEntry == null)
            {
                _currentEntry = p_entry;
                _compendiumEntry.Update(p_entry.CompendiumEntry);
            }

            bool first = _tabs.RuntimeElements.Count == 1;
            // The tab strip stays hidden while there is a single tab. A second trigger makes the
            // count 2 and shows it.
            _tabs.Transform.gameObject.SetActive(!first);

            // The panel opens through ShowTutorialEntry once the activation controller signals
            // that it is ready.
            _activityController.WaitUntilReadyToBeActivated(_uiSceneManager, _coroutinesManager);

            _activityController.OnReadyToBeActivated += ShowTutorialEntry;
        }

        private void ShowTutorialEntry()
        {
            // Under the Silent flag, the handler stays subscribed and the panel is not shown.
            if (_tutorialManager.Flags.HasFlag(TutorialFlags.Silent))
            {
                return;
            }

            _activityController.OnReadyToBeActivated -= ShowTutorialEntry;
            _audioManager.Post(_panelOpenSFX, _currentCamera.gameObject);

            ShowHidePanel();
        }

        private void AddTab(TutorialEntrySO p_entry, bool isFirst)
        {
            // Each tab's click both selects that tab and swaps the displayed entry to the p_entry
            // captured for that tab.
            TutorialInformationTabController tab = _tabs.AddRuntimeElement().GetComponent<TutorialInformationTabController>();
            tab.Label.text = p_entry.CompendiumEntry.Title.GetLocalizedString();
            tab.ButtonReference.onClick.AddListener(() => this.ToggleTabSelection(tab));
            tab.ButtonReference.onClick.AddListener(() => this.UpdateEntryOnTabChange(p_entry));

            if (isFirst)
            {
                // The first tab is selected directly on itself, which skips the page sound that
                // ToggleTabSelection plays.
                tab.ToggleTabSelection(tab);
            }
        }

        private void ToggleTabSelection(TutorialInformationTabController p_tab)
        {
            // Every tab is told which tab is selected, so each one updates its own selected state.
            foreach (RectTransform t in _tabs.RuntimeElements)
            {
                t.GetComponent<TutorialInformationTabController>().ToggleTabSelection(p_tab);
            }

            _audioManager.Post(_pageButtonSFX, _currentCamera.gameObject);
        }

        private void UpdateEntryOnTabChange(TutorialEntrySO p_entry)
        {
            _currentEntry = p_entry;
            _compendiumEntry.Update(p_entry.CompendiumEntry);
        }

        private void PostLoadGameHandler()
        {
            // After a gameplay load, any open tutorial panel is closed.
            this.ShowHidePanel(false);
        }
    }
}
