/*
 * xUnit tests that drive the tutorial through the Start and Game helpers and check two things: the
 * popup that shows fired tutorial entries, and the compendium panel. Each test builds or reuses a
 * Start and plays the game's or the player's part: entering trigger areas, building, pressing
 * Escape, clicking buttons, advancing game time, and saving then loading. It then asserts on panel
 * activity, on the texts Start.Shown reads from numbered panel elements, on Time.timeScale and
 * Cursor.visible, and on the counts Start.Count gives for markers such as posted Wwise events.
 * Panel elements are reached by index, so these tests depend on the order in which each
 * controller's panel elements are laid out.
 */
using System.Linq;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Example;
using ElleLia.VF.Tutorial.Logic;
using ElleLia.VF.Tutorial.Presentation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace ElleLia.VF.Tutorial.Tests
{
    public class PopupTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so every test starts with
        /// its own Start and game; tests that need other entries or settings build a second Start
        /// of their own.
        /// </summary>
        private readonly Start _start = new Start();

        private TutorialInformationUIController Popup => _start.Game.Popup;

        /// <summary>
        /// Panel element 1 of the popup holds named references, read here as its buttons, such as
        /// "Btn_Close" and "Btn_Compendium".
        /// </summary>
        private Button Button(string p_name) => Popup.PanelReferences.PanelElements[1].GetReference<Button>(p_name);

        /// <summary>
        /// Tabs are the runtime elements of panel element 7, one per entry shown, in the order the
        /// entries fired, so index 0 is the first fired entry.
        /// </summary>
        private TutorialInformationTabController Tab(int p_index) =>
            Popup.PanelReferences.PanelElements[7].RuntimeElements[p_index].GetComponent<TutorialInformationTabController>();

        /// <summary>Both entries fire; they show once their delay has passed.</summary>
        private void ShowBoth()
        {
            _start.Game.EnterTrigger("Campfire_Area");
            _start.Game.Construction.Build(_start.HouseBlueprint);
            // The campfire fires first and so becomes tab 0, the house tab 1; the 1.5 seconds then
            // let the popup appear, as the tests that call this rely on two tabs being shown.
            _start.Game.Advance(1.5f);
        }

        [Fact]
        public void FiredEntryShowsAfterItsDelay_WithItsContentAndATabEach_PausingTheGame()
        {
            Sprite sprite = new Sprite();
            VideoClip clip = new VideoClip { width = 1600, height = 900 };
            // Besides its title and text, this entry carries exactly one image and one video
            // element, which is why the assertions below expect a single runtime element in each
            // of panel elements 3 and 5.
            CompendiumEntrySO wells = Assets.CompendiumEntry(3, "Wells", "Well text.",
                new CompendiumImageElement().SetField("CurrentSprite", sprite),
                new CompendiumVideoElement().SetField("CurrentVideo", clip));
            // With false the popup never shows (see the test on compendium toggling off); here it
            // is true, and the added tutorial entry fires when the player enters "Well_Area".
            Start start = new Start(true, null, Assets.TutorialEntry(wells, Assets.Asset<TutorialEntryWorldTriggerSO>("Well_Trigger", ("_triggerName", "Well_Area"))));
            TutorialInformationUIController popup = start.Game.Popup;

            start.Game.EnterTrigger("Well_Area");
            start.Game.EnterTrigger("Campfire_Area");
            // Hidden at 0.9 seconds after the triggers and shown at 1.2 seconds, so the delay of
            // these entries lies above 0.9 and at most 1.2 seconds.
            start.Game.Advance(0.9f);
            Assert.False(popup.IsActive);
            start.Game.Advance(0.3f);

            Assert.True(popup.IsActive);
            Assert.True(start.Count("[Wwise] Play_Panel_Open") > 0);
            // Tabs follow firing order, Wells before the campfire, while element 6 holds only
            // "Wells", the first fired entry, which is the one displayed.
            Assert.Equal(new[] { "Wells", "The campfire" }, Start.Shown(popup, 7));
            Assert.Equal(new[] { "Wells" }, Start.Shown(popup, 6));
            Assert.Equal(new[] { "Well text." }, Start.Shown(popup, 4));
            UiElement[] elements = popup.PanelReferences.PanelElements;
            Assert.Same(sprite, elements[3].RuntimeElements.Single().GetComponent<CompendiumImageElementReferences>().ImageRef.sprite);
            CompendiumVideoElementReferences video = elements[5].RuntimeElements.Single().GetComponent<CompendiumVideoElementReferences>();
            Assert.Same(clip, video.VideoPlayerRef.clip);
            // The video is drawn by giving the player a target texture and showing that same
            // texture in the raw image.
            Assert.Same(video.RawImageRef.texture, video.VideoPlayerRef.targetTexture);
            // A timeScale of 0 means game time is stopped while the popup is up.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void ClickingATabSelectsItAndShowsItsEntry_PointerSwapsTheFramesOfAnUnselectedTab()
        {
            ShowBoth();
            CanvasGroup firstFrame = Tab(0).GetComponentInChildren<CanvasGroup>();
            CanvasGroup secondFrame = Tab(1).GetComponentInChildren<CanvasGroup>();
            // The selected tab's frame group has alpha 0 and the unselected one alpha 1.
            Assert.Equal((0f, 1f), (firstFrame.alpha, secondFrame.alpha));

            // Hovering an unselected tab drops its frame to 0, and leaving it restores 1.
            Tab(1).OnPointerEnter(new PointerEventData());
            Assert.Equal(0f, secondFrame.alpha);
            Tab(1).OnPointerExit(new PointerEventData());
            Assert.Equal(1f, secondFrame.alpha);

            // Clicking tab 1 swaps the two alphas, shows the house entry and posts the page sound
            // exactly once.
            Tab(1).ButtonReference.onClick.Invoke();

            Assert.Equal((1f, 0f), (firstFrame.alpha, secondFrame.alpha));
            Assert.Equal(new[] { "Houses" }, Start.Shown(Popup, 6));
            Assert.Equal(1, _start.Count("[Wwise] Play_Page_Button"));
            // On the now selected tab, leaving with the pointer must not restore alpha 1: the
            // hover swap applies only to unselected tabs.
            Tab(1).OnPointerExit(new PointerEventData());
            Assert.Equal(0f, secondFrame.alpha);
        }

        [Fact]
        public void CloseButtonOrEscapeClosesIt_RunningTimeEvenFromANonPausingTab_HidingTheCursorAndDroppingTheQueue()
        {
            CompendiumEntrySO wells = Assets.CompendiumEntry(3, "Wells", "Well text.");
            CompendiumEntrySO roads = Assets.CompendiumEntry(4, "Roads", "Road text.");
            // The road entry passes false as a third argument, which makes it the non-pausing tab
            // named in the test.
            Start start = new Start(true, null, Assets.TutorialEntry(wells, Assets.Asset<TutorialEntryWorldTriggerSO>("Well_Trigger", ("_triggerName", "Well_Area"))),
                Assets.TutorialEntry(roads, Assets.Asset<TutorialEntryWorldTriggerSO>("Road_Trigger", ("_triggerName", "Road_Area")), false));
            Game game = start.Game;
            game.EnterTrigger("Campfire_Area");
            game.Advance(1.5f);
            game.Construction.Build(start.HouseBlueprint);
            game.Advance(1.5f);
            // The house was built while the campfire popup was up, yet no tab was added for it.
            Assert.Equal(new[] { "The campfire" }, Start.Shown(game.Popup, 7));

            game.Input.PressEscape();
            // Three seconds after Escape the popup is still hidden, so the house entry that fired
            // during the popup does not come back as a popup, though it is unlocked in the
            // compendium.
            game.Advance(3f);

            Assert.False(game.Popup.IsActive);
            Assert.False(game.PlayerPanels.IsActive);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Cursor.visible);
            Assert.Equal(1, start.Count("[Wwise] Play_Close_Button"));
            Assert.Contains(start.Houses, game.Tutorial.Compendium.Entries);
            // A second Escape with no popup shown posts no further close sound.
            game.Input.PressEscape();
            Assert.Equal(1, start.Count("[Wwise] Play_Close_Button"));

            game.EnterTrigger("Well_Area");
            game.EnterTrigger("Road_Area");
            game.Advance(1.5f);
            Assert.Equal(new[] { "Wells", "Roads" }, Start.Shown(game.Popup, 7));
            // The wells entry pauses, so timeScale is 0 with both tabs up.
            Assert.Equal(0f, Time.timeScale);
            // Closing with the close button after switching to the road tab must still set
            // timeScale back to 1.
            game.Popup.PanelReferences.PanelElements[7].RuntimeElements[1].GetComponent<TutorialInformationTabController>().ButtonReference.onClick.Invoke();
            game.Popup.PanelReferences.PanelElements[1].GetReference<Button>("Btn_Close").onClick.Invoke();
            Assert.False(game.Popup.IsActive);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void EntriesFiredDuringTheCinematicShowATabEachWhenItEnds_AndALoadClosesThePopup()
        {
            Game game = _start.Game;
            game.Entrance.StartAnimation();
            game.EnterTrigger("Campfire_Area");
            game.Construction.Build(_start.HouseBlueprint);
            // Entries fired while the entrance cinematic plays do not show, even after 3 seconds.
            game.Advance(3f);
            Assert.False(Popup.IsActive);

            game.Entrance.EndAnimation();
            // Once the cinematic ends, both entries appear as tabs in firing order within 1.5
            // seconds.
            game.Advance(1.5f);
            Assert.Equal(new[] { "The campfire", "Houses" }, Start.Shown(Popup, 7));

            // Loading a save taken just now must leave the popup closed.
            game.Save.Load(game.Save.Save());
            Assert.False(Popup.IsActive);
        }

        [Fact]
        public void WithCompendiumTogglingOff_EntriesUnlockAndNotifyButNoPopupShows()
        {
            // With false, compendium popups are off; the campfire entry is still unlocked and
            // exactly one notification line is printed.
            Start start = new Start(false);

            start.Game.EnterTrigger("Campfire_Area");
            start.Game.Advance(3f);

            Assert.Equal(new[] { start.Campfire }, start.Game.Tutorial.Compendium.Entries);
            Assert.Equal(1, start.Count("[Notification]"));
            Assert.False(start.Game.Popup.IsActive);
        }

        [Fact]
        public void CompendiumButtonClosesThePopup_AndShowsThePlayerPanelsOnTheCompendiumAtThatEntry()
        {
            ShowBoth();
            // Tab 1, the house entry, is selected before the compendium button is pressed; the
            // compendium then opens on that entry rather than on the first.
            Tab(1).ButtonReference.onClick.Invoke();

            Button("Btn_Compendium").onClick.Invoke();

            Assert.False(Popup.IsActive);
            Assert.True(_start.Game.PlayerPanels.IsActive);
            Assert.True(_start.Game.Compendium.IsActive);
            Assert.Equal(new[] { "The campfire", "Houses" }, Start.Shown(_start.Game.Compendium, 2));
            Assert.Equal(new[] { "Houses" }, Start.Shown(_start.Game.Compendium, 7));
            Assert.Equal(1, _start.Count("[Wwise] Play_Compendium_Open"));
            Assert.Equal(0, _start.Count("[Wwise] Play_Close_Button"));
        }

        [Fact]
        public void CompendiumPanelListsTheUnlockedEntries_ShowsTheFirst_ThenTheClickedOne_AndClearsOnHide()
        {
            CompendiumUIController compendium = _start.Game.Compendium;
            ICompendiumController controller = _start.Game.Tutorial.Compendium;
            CompendiumEntrySO[] locked = null;
            // Records the entry passed to OnEntryLocked, to compare after the Lock call below.
            controller.OnEntryLocked += x => locked = new[] { x };
            _start.Game.EnterTrigger("Campfire_Area");
            _start.Game.Construction.Build(_start.HouseBlueprint);

            // Both entries are unlocked without advancing time; showing the subpanel lists them in
            // element 2 and displays the first one.
            _start.Game.PlayerPanels.SwitchSubpanel(compendium);
            Assert.Equal(new[] { "The campfire", "Houses" }, Start.Shown(compendium, 2));
            Assert.Equal(new[] { "The campfire" }, Start.Shown(compendium, 7));
            Assert.Equal(new[] { "Fire text." }, Start.Shown(compendium, 5));

            // Clicking the second list entry twice shows the house but posts the entry sound once,
            // so clicking the entry already shown makes no sound.
            compendium.PanelReferences.PanelElements[2].RuntimeElements[1].GetComponent<Button>().onClick.Invoke();
            compendium.PanelReferences.PanelElements[2].RuntimeElements[1].GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { "Houses" }, Start.Shown(compendium, 7));
            Assert.Equal(1, _start.Count("[Wwise] Play_Entry_Button"));

            compendium.ShowHidePanel(false);
            Assert.Empty(Start.Shown(compendium, 7));

            // Unlocking an entry that is already unlocked returns false, while locking it returns
            // true and raises OnEntryLocked with that entry; showing the panel again then lists
            // only the campfire.
            Assert.False(((CompendiumController) controller).Unlock(_start.Houses));
            Assert.True(((CompendiumController) controller).Lock(_start.Houses));
            Assert.Equal(new[] { _start.Houses }, locked);
            compendium.ShowHidePanel();
            Assert.Equal(new[] { "The campfire" }, Start.Shown(compendium, 2));
        }

        [Fact]
        public void ScrollArrowsMoveTheScrollbarByTheirRange_WithinZeroAndOne()
        {
            UiElement entries = _start.Game.Compendium.PanelReferences.PanelElements[2];
            Scrollbar scrollbar = entries.GetReference<Scrollbar>("Scrollbar");

            // One Up press must give 0.1. From 0.95 and 0.05, any step of at least 0.05 would
            // leave the range 0 to 1, so the next two assertions check that the value is clamped
            // to 1 and to 0.
            entries.GetReference<Button>("UpNavigationArrow").onClick.Invoke();
            Assert.Equal(0.1f, scrollbar.value, 3);
            scrollbar.value = 0.95f;
            entries.GetReference<Button>("UpNavigationArrow").onClick.Invoke();
            Assert.Equal(1f, scrollbar.value);
            scrollbar.value = 0.05f;
            entries.GetReference<Button>("DownNavigationArrow").onClick.Invoke();
            Assert.Equal(0f, scrollbar.value);
            // All three presses post the scrollbar sound, the clamped ones included.
            Assert.Equal(3, _start.Count("[Wwise] Play_Scrollbar_Button"));
        }
    }
}
