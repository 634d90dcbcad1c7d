/*
 * Drives the compendium subpanel. It lists the compendium's unlocked entries, shows the chosen
 * entry's details, and scrolls the list with two arrow buttons. OnStart must run before the panel
 * first activates, since it fetches the tutorial manager whose compendium feeds the list. The
 * entry-changed handler is attached only while the panel is active, so the details view follows
 * selections only while the panel is shown.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Logic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Tutorial.Presentation
{
    public partial class CompendiumUIController : UI.Presentation.SubpanelUIController
    {
        public CompendiumUIController(ref Core.UI.Logic.PanelControllerBaseData p_baseData, CompendiumUISFXCollection p_sfxCollection) : base(ref p_baseData)
        {
            _sfxCollection = p_sfxCollection;

            _currentCamera = Camera.main;

            // Panel element 2 holds the entry list and its scroll controls; elements 3 through 7
            // feed the details view.
            _entries = new CompendiumPresentation.Entries(PanelReferences.PanelElements[2]);

            _upNavigationArrow = PanelReferences.PanelElements[2].GetReference<Button>("UpNavigationArrow");
            _downNavigationArrow = PanelReferences.PanelElements[2].GetReference<Button>("DownNavigationArrow");
            _entriesScrollbar = PanelReferences.PanelElements[2].GetReference<Scrollbar>("Scrollbar");

            _entry = new CompendiumPresentation.Entry(PanelReferences.PanelElements[3],
                                                      PanelReferences.PanelElements[4],
                                                      PanelReferences.PanelElements[5],
                                                      PanelReferences.PanelElements[6],
                                                      PanelReferences.PanelElements[7]);
        }

        public override void OnStart()
        {
            _tutorialManager = SceneContainer.GetElement<ITutorialSceneManager>();
            _compendiumController = _tutorialManager.Compendium;

            _upNavigationArrow.onClick.AddListener(ScrollUp);
            _downNavigationArrow.onClick.AddListener(ScrollDown);
        }

        public override void OnDispose()
        {
            _upNavigationArrow.onClick.RemoveAllListeners();
            _downNavigationArrow.onClick.RemoveAllListeners();
        }

        public override void PreActivationLogic()
        {
            Selection.gameObject.SetActive(true);

            _entries.OnEntryChanged += EntryChangedHandler;
            // The list is rebuilt from a fresh copy of the unlocked entries each time the panel
            // opens, so entries unlocked while it was closed appear.
            _entries.Update(_compendiumController.Entries.ToArray());
        }

        public override void PreDeactivationLogic()
        {
            Selection.gameObject.SetActive(false);

            _entry.OnReset();

            _entries.OnEntryChanged -= EntryChangedHandler;
        }

        public void LoadEntryFromPopup(CompendiumEntrySO p_entry)
        {
            // Selects the entry in the list and shows its details without the click sound, so the
            // compendium can open straight to an entry.
            _entries.CurrentEntry = p_entry;

            EntryChangedHandler(p_entry, false);
        }

        private void EntryChangedHandler(CompendiumEntrySO p_entry, bool p_playSFX = true)
        {
            if (p_playSFX)
            {
                // The sound is posted on the main camera's object, which is captured once in the
                // constructor; a null SFX is skipped.
                _sfxCollection.EntryButtonSFX?.Post(_currentCamera.gameObject);
            }

            _entry.Update(p_entry);
        }

        private void ScrollUp()
        {
            _sfxCollection.ScrollbarButtonSFX?.Post(_currentCamera.gameObject);
            // The value stays within the scrollbar's 0 to 1 range: with a range of 0.1, a value of
            // 0.95 becomes 1 rather than 1.05.
            _entriesScrollbar.value = Mathf.Clamp(_entriesScrollbar.value + SCROLLBAR_ARROW_RANGE, 0f, 1f);
        }

        private void ScrollDown()
        {
            _sfxCollection.ScrollbarButtonSFX?.Post(_currentCamera.gameObject);
            _entriesScrollbar.value = Mathf.Clamp(_entriesScrollbar.value - SCROLLBAR_ARROW_RANGE, 0f, 1f);
        }
    }
}
