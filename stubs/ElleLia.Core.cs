// Stand-in for the maker's framework ElleLia.Core: containers, databases, logic managers, coroutines, audio,
// input, time, UI panels, save registers and quests; only the members that the tutorial calls, plus what the
// host needs to set them going (adding elements, advancing frames, pressing Escape, running quest nodes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.UI.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.Core.Architecture.Data
{
    public interface ISceneContainer
    {
        ProjectContainer Project { get; }

        T GetElement<T>(bool p_required = true);
    }

    public interface IObjectContainer
    {
        GameObject GameObject { get; }

        ISceneContainer Scene { get; }

        T GetElement<T>(bool p_required = true);
    }

    public class ElementContainer
    {
        protected readonly List<object> Elements = new List<object>();

        public void AddElement(object p_element) => Elements.Add(p_element);

        /// <summary>The first element of that type; null when there is none.</summary>
        public T GetElement<T>(bool p_required = true) => Elements.OfType<T>().FirstOrDefault();
    }

    public class ProjectContainer : ElementContainer
    {
        public Databases Databases { get; } = new Databases();

        public IObjectContainer Player { get; set; }
    }

    public class SceneContainer : ElementContainer, ISceneContainer
    {
        public SceneContainer(ProjectContainer p_project) => Project = p_project;

        public ProjectContainer Project { get; }
    }

    public class ObjectContainer : ElementContainer, IObjectContainer
    {
        public ObjectContainer(GameObject p_gameObject, ISceneContainer p_scene)
        {
            GameObject = p_gameObject;
            Scene = p_scene;
        }

        public GameObject GameObject { get; }

        public ISceneContainer Scene { get; }
    }

    public class Databases : ElementContainer
    {
        public T GetDatabaseElement<T>(UintID p_id, bool p_required = true) where T : DatabaseElementSO =>
            Elements.OfType<DatabaseSO<T>>().SelectMany(x => x.Elements).FirstOrDefault(x => x.ElementID == p_id);
    }

    public abstract class DatabaseSO<T> : ScriptableObject where T : DatabaseElementSO
    {
        public abstract T[] Elements { get; set; }
    }

    public abstract class DatabaseElementSO : ScriptableObject
    {
        [field: SerializeField]
        public UintID ElementID { get; private set; }

        public abstract string ElementName { get; }
    }

    public readonly record struct UintID(uint Value);
}

namespace ElleLia.Core.Architecture.Logic
{
    public interface ILogicManager<T>
    {
        void InitializeElement();

        void DisposeElement();
    }

    public abstract class LogicManager<T>
    {
        protected LogicManager(T p_container) => Container = p_container;

        protected T Container { get; }
    }
}

namespace ElleLia.Core.Management.Logic
{
    public interface ICoroutinesProjectManager
    {
        void StartCoroutine(IEnumerator p_routine, object p_owner);

        void StopAllCoroutines(object p_owner);
    }

    public interface ICoroutinesSceneManager : ICoroutinesProjectManager
    {
    }

    /// <summary>Runs coroutines frame by frame: the first step at once, then one step a frame, WaitForSeconds in game time.</summary>
    public class CoroutinesManager : ICoroutinesSceneManager
    {
        private readonly List<Routine> _routines = new List<Routine>();

        public void StartCoroutine(IEnumerator p_routine, object p_owner)
        {
            Routine routine = new Routine { Enumerator = p_routine, Owner = p_owner };
            _routines.Add(routine);
            Step(routine);
        }

        public void StopAllCoroutines(object p_owner) => _routines.RemoveAll(x => x.Owner == p_owner);

        /// <summary>One frame of p_deltaTime seconds, scaled by Time.timeScale.</summary>
        public void Update(float p_deltaTime)
        {
            foreach (Routine routine in _routines.ToArray())
            {
                routine.Wait -= p_deltaTime * UnityEngine.Time.timeScale;
                if (routine.Wait <= 0f && _routines.Contains(routine))
                {
                    Step(routine);
                }
            }
        }

        private void Step(Routine p_routine)
        {
            if (!p_routine.Enumerator.MoveNext())
            {
                _routines.Remove(p_routine);
                return;
            }

            p_routine.Wait = p_routine.Enumerator.Current is WaitForSeconds wait ? wait.Seconds : 0f;
        }

        private class Routine
        {
            public IEnumerator Enumerator;
            public object Owner;
            public float Wait;
        }
    }
}

namespace ElleLia.Core.Audio.Logic
{
    public interface ISceneAudioManager
    {
        void Post(AK.Wwise.Event p_event, GameObject p_gameObject);
    }

    public class SceneAudioManager : ISceneAudioManager
    {
        public void Post(AK.Wwise.Event p_event, GameObject p_gameObject) => p_event.Post(p_gameObject);
    }
}

namespace ElleLia.Core.Input.Logic
{
    public interface IInputSceneManager
    {
        event Func<bool> EnableUiInput;

        UiInputLayout UiInputLayout { get; }
    }

    public class UiInputLayout
    {
        public InputActionEvent ClosePanel { get; } = new InputActionEvent();
    }

    public class InputActionEvent
    {
        public event Action OnPerformed;

        internal void Perform() => OnPerformed?.Invoke();
    }

    public class InputSceneManager : IInputSceneManager
    {
        public event Func<bool> EnableUiInput;

        public UiInputLayout UiInputLayout { get; } = new UiInputLayout();

        /// <summary>The player presses Escape: the UI takes it when some part enables UI input.</summary>
        public void PressEscape()
        {
            if (EnableUiInput != null && EnableUiInput.GetInvocationList().Any(x => ((Func<bool>) x)()))
            {
                UiInputLayout.ClosePanel.Perform();
            }
        }
    }
}

namespace ElleLia.Core.Time.Data
{
    public enum TimeMode
    {
        Normal,
        Paused
    }
}

namespace ElleLia.Core.Time.Logic
{
    using ElleLia.Core.Time.Data;

    public interface ITimeProjectManager
    {
        void SetTimeMode(TimeMode p_mode);
    }

    public class TimeProjectManager : ITimeProjectManager
    {
        public void SetTimeMode(TimeMode p_mode) => UnityEngine.Time.timeScale = p_mode == TimeMode.Paused ? 0f : 1f;
    }
}

namespace ElleLia.Core.UI.Data
{
    /// <summary>A part of a panel's layout: its transform, named references, and the prefab of its runtime elements.</summary>
    public class UiElement
    {
        private readonly Func<GameObject> _prefab;

        public UiElement(string p_name, Func<GameObject> p_prefab = null)
        {
            Transform = new GameObject(p_name).AddComponent<RectTransform>();
            _prefab = p_prefab;
        }

        public RectTransform Transform { get; }

        public Dictionary<string, object> References { get; } = new Dictionary<string, object>();

        public List<RectTransform> RuntimeElements { get; } = new List<RectTransform>();

        public T GetReference<T>(string p_name) => (T) References[p_name];

        public RectTransform AddRuntimeElement()
        {
            RectTransform element = (RectTransform) _prefab().transform;
            element.SetParent(Transform);
            RuntimeElements.Add(element);
            return element;
        }

        public void DestroyAllRuntimeElements()
        {
            RuntimeElements.ForEach(x => x.SetParent(null));
            RuntimeElements.Clear();
        }
    }

    public class PanelReferences
    {
        public PanelReferences(UiElement[] p_panelElements) => PanelElements = p_panelElements;

        public UiElement[] PanelElements { get; }
    }
}

namespace ElleLia.Core.UI.Logic
{
    public struct PanelControllerBaseData
    {
        public ISceneContainer SceneContainer;
        public PanelReferences PanelReferences;

        public PanelControllerBaseData(ISceneContainer p_sceneContainer, params UiElement[] p_panelElements)
        {
            SceneContainer = p_sceneContainer;
            PanelReferences = new PanelReferences(p_panelElements);
        }
    }

    public abstract class PanelController
    {
        protected PanelController(ref PanelControllerBaseData p_baseData)
        {
            SceneContainer = p_baseData.SceneContainer;
            PanelReferences = p_baseData.PanelReferences;
        }

        public ISceneContainer SceneContainer { get; }

        public PanelReferences PanelReferences { get; }

        public bool IsActive { get; private set; }

        public virtual void OnStart()
        {
        }

        public virtual void OnDispose()
        {
        }

        public virtual void PreActivationLogic()
        {
        }

        public virtual void ActivationLogic()
        {
        }

        public virtual void PreDeactivationLogic()
        {
        }

        public virtual void DeactivationLogic()
        {
        }

        /// <summary>Shows or hides the panel, running its activation or deactivation steps; nothing when already so.</summary>
        public void ShowHidePanel(bool p_show = true, float p_duration = 0f, bool p_instant = false)
        {
            if (IsActive == p_show)
            {
                return;
            }

            if (p_show)
            {
                PreActivationLogic();
                IsActive = true;
                ActivationLogic();
            }
            else
            {
                PreDeactivationLogic();
                IsActive = false;
                DeactivationLogic();
            }
        }

        protected void SetCursorAvailability(bool p_available) => Cursor.visible = p_available;
    }

    public abstract class PanelControllerSchemeSO : ScriptableObject
    {
        public abstract PanelController CreatePanelController(ref PanelControllerBaseData p_baseData);
    }

    public interface IUiSceneManager
    {
        T GetPanel<T>() where T : PanelController;

        List<PanelController> GetActivePanels();
    }

    public class UiSceneManager : IUiSceneManager
    {
        private readonly List<PanelController> _panels = new List<PanelController>();

        public T AddPanel<T>(T p_panel) where T : PanelController
        {
            _panels.Add(p_panel);
            return p_panel;
        }

        public T GetPanel<T>() where T : PanelController => _panels.OfType<T>().FirstOrDefault();

        public List<PanelController> GetActivePanels() => _panels.Where(x => x.IsActive).ToList();
    }
}

namespace ElleLia.Core.Save.Data
{
    public class SaveContainerElementRefSO : ScriptableObject
    {
    }
}

namespace ElleLia.Core.Save.Logic
{
    public interface ISaveSceneManager
    {
        void SubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);

        void UnsubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
    }

    public interface ISaveRegisterController
    {
        void SetValue<T>(uint p_key, T p_value, bool p_overwrite);
    }

    public interface ILoadRegisterController
    {
        T GetValue<T>(uint p_key, bool p_required);
    }

    /// <summary>The values of one register, by key.</summary>
    public class SaveRegister : ISaveRegisterController, ILoadRegisterController
    {
        private readonly Dictionary<uint, object> _values = new Dictionary<uint, object>();

        public void SetValue<T>(uint p_key, T p_value, bool p_overwrite) => _values[p_key] = p_value;

        public T GetValue<T>(uint p_key, bool p_required) => _values.TryGetValue(p_key, out object value) ? (T) value : default;
    }
}

namespace ElleLia.Core.Quests.Logic
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NodeGroupAttribute : Attribute
    {
        public NodeGroupAttribute(string p_group)
        {
        }
    }

    public abstract class LogicNode : ScriptableObject
    {
        internal void Run(IObjectContainer p_playerContainer)
        {
            OnInitialize(p_playerContainer);
            OnExecute(p_playerContainer);
        }

        protected virtual void OnInitialize(IObjectContainer p_playerContainer)
        {
        }

        protected abstract void OnExecute(IObjectContainer p_playerContainer);
    }

    public abstract class QuestNode : ScriptableObject
    {
        [SerializeField] private LocalizedString _objective;

        internal Quest Quest;

        /// <summary>The objective's localized text, formatted with the node's arguments.</summary>
        public string Objective => string.Format(_objective.GetLocalizedString(), GetLocalizedArgs());

        internal void Enable(IObjectContainer p_playerContainer)
        {
            OnInitialize(p_playerContainer);
            OnEnabled(p_playerContainer);
        }

        internal void Disable(IObjectContainer p_playerContainer) => OnDisabled(p_playerContainer);

        protected virtual void OnInitialize(IObjectContainer p_playerContainer)
        {
        }

        protected virtual void OnEnabled(IObjectContainer p_playerContainer)
        {
        }

        protected virtual void OnDisabled(IObjectContainer p_playerContainer)
        {
        }

        protected void PublishOnProcess() => Quest.Process(this);

        protected virtual object[] GetLocalizedArgs() => Array.Empty<object>();

        protected abstract string SaveRegisterGuid();
    }
}

namespace ElleLia.Core.Quests.Data
{
    using ElleLia.Core.Quests.Logic;

    /// <summary>A quest of the player: runs its logic nodes and enables its objective nodes, counting their progress.</summary>
    public class Quest
    {
        private readonly IObjectContainer _playerContainer;

        public Quest(IObjectContainer p_playerContainer) => _playerContainer = p_playerContainer;

        public int Progress { get; private set; }

        public void Execute(LogicNode p_node) => p_node.Run(_playerContainer);

        public void Enable(QuestNode p_node)
        {
            p_node.Quest = this;
            p_node.Enable(_playerContainer);
        }

        public void Disable(QuestNode p_node) => p_node.Disable(_playerContainer);

        internal void Process(QuestNode p_node)
        {
            Progress++;
            Console.WriteLine($"[Quest] objective progressed: {p_node.Objective}");
        }
    }
}
