// The start: the host's part, what Unity and the game do to load the tutorial scene and set its classes going
// (the project and scene containers with the stand-in managers, the player, the databases, the scene installer,
// the panels with the layouts Unity would load from the scene), and the game loop's frames. Program runs on it,
// and so do the tests.
using System;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.Management.Logic;
using ElleLia.Core.Time.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Tutorial.Data;
using ElleLia.VF.Tutorial.Entrance.Logic;
using ElleLia.VF.Tutorial.Logic;
using ElleLia.VF.Tutorial.Presentation;
using ElleLia.VF.UI.Logic;
using ElleLia.VF.UI.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Zenject;

namespace ElleLia.VF.Tutorial.Example
{
    /// <summary>
    /// Holds two lifetimes: the readonly fields are made once per Game and outlive scenes, while
    /// Scene, the managers and the panels are replaced by every LoadScene.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Length of one simulated frame in seconds; Advance splits time into steps of this size.
        /// </summary>
        private const float FRAME = 0.1f;

        public readonly ProjectContainer Project = new ProjectContainer();
        public readonly CoroutinesManager Coroutines = new CoroutinesManager();
        public readonly SaveManager Save = new SaveManager();
        public readonly GameObject Player = new GameObject("Player");
        public readonly InteractionPlayerManager Interaction = new InteractionPlayerManager();

        public SceneContainer Scene;
        public ITutorialSceneManager Tutorial;
        public InputSceneManager Input;
        public ConstructionSceneManager Construction;
        public SettlementAiSceneManager Settlement;
        public TutorialEntranceSceneManager Entrance;
        public UiSceneManager Ui;
        public PlayerPanelsUIController PlayerPanels;
        public TutorialInformationUIController Popup;
        public CompendiumUIController Compendium;

        private readonly TutorialSceneInstaller _installer;
        private readonly TutorialInformationUIControllerSchemeSO _popupScheme;
        private readonly CompendiumUIControllerSchemeSO _compendiumScheme;

        public Game(TutorialSceneData p_sceneData, TutorialEntrySO[] p_tutorialEntries, CompendiumEntrySO[] p_compendiumEntries)
        {
            // Time.timeScale is static and shared by every Game, so each new Game sets it back to
            // 1 whatever an earlier one left.
            Time.timeScale = 1f;

            // The databases get the very arrays passed in, so project-wide lookups see exactly
            // these entries.
            Project.Databases.AddElement(ScriptableObject.CreateInstance<TutorialEntriesDatabaseSO>().SetField("Elements", p_tutorialEntries));
            Project.Databases.AddElement(ScriptableObject.CreateInstance<CompendiumEntriesDatabaseSO>().SetField("Elements", p_compendiumEntries));
            Project.AddElement(Coroutines);
            Project.AddElement(Save);
            Project.AddElement(new TimeProjectManager());
            // EnterTrigger sends OnTriggerEnter to this object's behaviours; the receiver is added
            // once, as Player outlives every scene.
            Player.AddComponent<TriggerObjectReceiver>();

            // The installer and both schemes are built once here and reused by every LoadScene,
            // which turns the schemes into fresh panel controllers.
            _installer = ScriptableObject.CreateInstance<TutorialSceneInstaller>().SetField("_data", p_sceneData);
            _popupScheme = ScriptableObject.CreateInstance<TutorialInformationUIControllerSchemeSO>()
                .SetField("_compendiumOpenSFX", new AK.Wwise.Event("Play_Compendium_Open"))
                .SetField("_closeButtonSFX", new AK.Wwise.Event("Play_Close_Button"))
                .SetField("_pageButtonSFX", new AK.Wwise.Event("Play_Page_Button"))
                .SetField("_panelOpenSFX", new AK.Wwise.Event("Play_Panel_Open"));
            _compendiumScheme = ScriptableObject.CreateInstance<CompendiumUIControllerSchemeSO>()
                .SetField("_sfxCollection", new CompendiumUISFXCollection
                {
                    EntryButtonSFX = new AK.Wwise.Event("Play_Entry_Button"),
                    ScrollbarButtonSFX = new AK.Wwise.Event("Play_Scrollbar_Button")
                });
            // Loading the first scene here means Tutorial, Popup and the other scene fields are
            // set once the constructor returns.
            LoadScene();
        }

        /// <summary>Loads a fresh tutorial scene of this project, disposing the one before.</summary>
        public void LoadScene()
        {
            // Tutorial is null only before the first load; after that the two panels are disposed
            // before the old tutorial manager, and then every scene field is replaced.
            if (Tutorial != null)
            {
                Popup.OnDispose();
                Compendium.OnDispose();
                Tutorial.DisposeElement();
            }

            // The new scene hangs off the same Project; the project-lifetime Coroutines and Save
            // objects are added again next to the fresh managers, in the array's order.
            Scene = new SceneContainer(Project);
            Input = new InputSceneManager();
            Construction = new ConstructionSceneManager();
            Settlement = new SettlementAiSceneManager();
            Entrance = new TutorialEntranceSceneManager();
            Ui = new UiSceneManager();
            foreach (object manager in new object[] { Coroutines, Save, new SceneAudioManager(), new NotificationSceneManager(), Input, Construction, Settlement, Entrance, Ui })
            {
                Scene.AddElement(manager);
            }

            // A new player container wraps the same Player object and Interaction manager, and
            // replaces the project's player for this scene.
            ObjectContainer player = new ObjectContainer(Player, Scene);
            player.AddElement(Interaction);
            Project.Player = player;

            // A fresh container per scene: the scene is bound first so the installer's classes can
            // take it, Install creates the non-lazy bindings, and the tutorial manager is added to
            // the scene before InitializeElement runs.
            DiContainer container = new DiContainer();
            container.BindInstance<ISceneContainer>(Scene);
            container.Install(_installer);
            Tutorial = container.Resolve<ITutorialSceneManager>();
            Scene.AddElement(Tutorial);
            Tutorial.InitializeElement();

            // The HUD and player panels are given the scene alone, without UI elements.
            PanelControllerBaseData hudData = new PanelControllerBaseData(Scene);
            PanelController hud = Ui.AddPanel(new HUDPanelController(ref hudData));
            PanelControllerBaseData playerPanelsData = new PanelControllerBaseData(Scene);
            PlayerPanels = Ui.AddPanel(new PlayerPanelsUIController(ref playerPanelsData));

            // References are looked up by these keys, each pointing at a component on its own new
            // object.
            UiElement buttons = new UiElement("Buttons");
            buttons.References["Btn_Close"] = UiObject("Btn_Close").AddComponent<Button>();
            buttons.References["Btn_Compendium"] = UiObject("Btn_Compendium").AddComponent<Button>();
            buttons.References["Activation_Controller"] = UiObject("Activation_Controller").AddComponent<PanelActivationCoroutineController>();
            // The tab element builds each tab from a factory; a tab has a button, two CanvasGroup
            // frames for the selected and non-selected look, and a label.
            UiElement tabs = new UiElement("Tabs", () => Prefab<TutorialInformationTabController>("Tab",
                ("_buttonReference", x => x.AddComponent<Button>()),
                ("_nonSelectedFrame", x => Child(x, "Frame").AddComponent<CanvasGroup>()),
                ("_selectedFrame", x => Child(x, "Selected_Frame").AddComponent<CanvasGroup>()),
                ("_label", x => Child(x, "Label").AddComponent<TextMeshProUGUI>())));
            // The element order sets the indices: 0 Tutorial_Information, 1 Buttons, 2 Content, 3
            // Images, 4 Texts, 5 Videos, 6 Headers, 7 Tabs; Program reads elements 4, 6 and 7 by
            // these numbers.
            PanelControllerBaseData popupData = new PanelControllerBaseData(Scene, new[] { new UiElement("Tutorial_Information"), buttons }.Concat(EntryContent()).Append(tabs).ToArray());
            // The cast throws InvalidCastException if the scheme's controller is not a
            // TutorialInformationUIController.
            Popup = (TutorialInformationUIController) Ui.AddPanel(_popupScheme.CreatePanelController(ref popupData));

            // Each entry button built by this factory is a Button with a Label child for its text.
            UiElement entries = new UiElement("Entries", () =>
            {
                GameObject entry = UiObject("Entry_Button");
                entry.AddComponent<Button>();
                Child(entry, "Label").AddComponent<TextMeshProUGUI>();
                return entry;
            });
            entries.References["UpNavigationArrow"] = UiObject("UpNavigationArrow").AddComponent<Button>();
            entries.References["DownNavigationArrow"] = UiObject("DownNavigationArrow").AddComponent<Button>();
            entries.References["Scrollbar"] = UiObject("Scrollbar").AddComponent<Scrollbar>();
            // Here the order is 0 Compendium, 1 Title, 2 Entries, then the entry content from 3 to
            // 7.
            PanelControllerBaseData compendiumData = new PanelControllerBaseData(Scene, new[] { new UiElement("Compendium"), new UiElement("Title"), entries }.Concat(EntryContent()).ToArray());
            Compendium = (CompendiumUIController) Ui.AddPanel(_compendiumScheme.CreatePanelController(ref compendiumData));

            // OnStart runs only after all four panels are added to Ui, in this order.
            foreach (PanelController panel in new[] { hud, PlayerPanels, Popup, Compendium })
            {
                panel.OnStart();
            }

            // ShowHidePanel is called on the HUD alone; the other three panels are left as OnStart
            // set them.
            hud.ShowHidePanel();
        }

        /// <summary>Lets p_seconds of real time pass, frame by frame.</summary>
        public void Advance(float p_seconds)
        {
            // The frame count is p_seconds over FRAME rounded to the nearest whole: 1.5 s gives 15
            // updates of 0.1 s each, while 0.04 s gives none.
            for (int i = 0; i < Math.Round(p_seconds / FRAME); i++)
            {
                Coroutines.Update(FRAME);
            }
        }

        /// <summary>The player walks into a trigger collider of that name; Unity sends OnTriggerEnter to the player's behaviours.</summary>
        public void EnterTrigger(string p_colliderName) => Player.SendMessage("OnTriggerEnter", new GameObject(p_colliderName).AddComponent<Collider>());

        /// <summary>The parts that show an entry's content: the content, then the image, text, video and header elements.</summary>
        private static UiElement[] EntryContent() => new[]
        {
            new UiElement("Content"),
            new UiElement("Images", () => Prefab<CompendiumImageElementReferences>("Image",
                ("_imageRef", x => x.AddComponent<Image>()),
                ("_layoutElement", x => x.AddComponent<LayoutElement>()))),
            new UiElement("Texts", () => Prefab<CompendiumTextElementReferences>("Text", ("_textRef", x => x.AddComponent<TextMeshProUGUI>()))),
            new UiElement("Videos", () => Prefab<CompendiumVideoElementReferences>("Video",
                ("_rectTransformRef", x => x.transform),
                ("_childRectTransformRef", x => Child(x, "Screen").transform),
                ("_videoPlayerRef", x => x.AddComponent<VideoPlayer>()),
                ("_rawImageRef", x => x.AddComponent<RawImage>()))),
            new UiElement("Headers", () => Prefab<CompendiumHeaderElementReferences>("Header", ("_headerRef", x => x.AddComponent<TextMeshProUGUI>())))
        };

        /// <summary>
        /// Builds a UI object with a T behaviour, then sets each named field to what its factory
        /// returns when handed that object, so the references point at components on it or its
        /// children.
        /// </summary>
        private static GameObject Prefab<T>(string p_name, params (string Field, Func<GameObject, object> Reference)[] p_references) where T : MonoBehaviour, new()
        {
            GameObject prefab = UiObject(p_name);
            T behaviour = prefab.AddComponent<T>();
            foreach ((string field, Func<GameObject, object> reference) in p_references)
            {
                behaviour.SetField(field, reference(prefab));
            }

            return prefab;
        }

        /// <summary>
        /// Adding a RectTransform takes the place of the default Transform.
        /// </summary>
        private static GameObject UiObject(string p_name)
        {
            GameObject gameObject = new GameObject(p_name);
            gameObject.AddComponent<RectTransform>();
            return gameObject;
        }

        /// <summary>
        /// Parenting links the child under the prefab, so lookups through the prefab's children
        /// find it.
        /// </summary>
        private static GameObject Child(GameObject p_parent, string p_name)
        {
            GameObject child = UiObject(p_name);
            child.transform.SetParent(p_parent.transform);
            return child;
        }
    }
}
