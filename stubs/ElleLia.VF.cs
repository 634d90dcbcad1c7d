// Stand-in for the game's other modules ElleLia.VF.* (save, notification, settlement, construction, interaction,
// dialogues, the tutorial's entrance cinematic, UI): plain managers with a method for the host to play the
// game's or the player's part; only the members that the tutorial calls.
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Management.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.Save.Data
{
    /// <summary>A saved game: the values of every register, by its reference.</summary>
    public class SaveGame
    {
        internal readonly Dictionary<SaveContainerElementRefSO, SaveRegister> Registers = new Dictionary<SaveContainerElementRefSO, SaveRegister>();
    }
}

namespace ElleLia.VF.Save.Logic
{
    using ElleLia.VF.Save.Data;

    public interface ISaveProjectManager
    {
        bool IsLoading { get; }

        event Action OnPostGameplayLoad;
    }

    public class SaveManager : ISaveProjectManager, ISaveSceneManager
    {
        private readonly Dictionary<SaveContainerElementRefSO, (Action<ISaveRegisterController> Save, Action<ILoadRegisterController> Load)> _registers =
            new Dictionary<SaveContainerElementRefSO, (Action<ISaveRegisterController>, Action<ILoadRegisterController>)>();

        public bool IsLoading { get; private set; }

        public event Action OnPostGameplayLoad;

        public void SubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load) =>
            _registers[p_ref] = (p_save, p_load);

        public void UnsubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load) =>
            _registers.Remove(p_ref);

        public SaveGame Save()
        {
            SaveGame game = new SaveGame();
            foreach (KeyValuePair<SaveContainerElementRefSO, (Action<ISaveRegisterController> Save, Action<ILoadRegisterController> Load)> register in _registers)
            {
                game.Registers[register.Key] = new SaveRegister();
                register.Value.Save(game.Registers[register.Key]);
            }

            return game;
        }

        public void Load(SaveGame p_game)
        {
            IsLoading = true;
            foreach (KeyValuePair<SaveContainerElementRefSO, (Action<ISaveRegisterController> Save, Action<ILoadRegisterController> Load)> register in _registers)
            {
                if (p_game.Registers.TryGetValue(register.Key, out SaveRegister values))
                {
                    register.Value.Load(values);
                }
            }

            IsLoading = false;
            OnPostGameplayLoad?.Invoke();
        }
    }
}

namespace ElleLia.VF.Notification.Logic
{
    public class DefaultNotification
    {
        public DefaultNotification(string p_text, Sprite p_icon) => Text = p_text;

        public string Text { get; }
    }

    public interface INotificationSceneManager
    {
        void Print(DefaultNotification p_notification);
    }

    public class NotificationSceneManager : INotificationSceneManager
    {
        public void Print(DefaultNotification p_notification) => Console.WriteLine($"[Notification] {p_notification.Text}");
    }
}

namespace ElleLia.VF.Settlement.Data
{
    public class ProductionObjectConfigSO : ScriptableObject
    {
    }
}

namespace ElleLia.VF.Settlement.Logic
{
    using ElleLia.VF.Settlement.Data;

    public class ProductionObject
    {
        public ProductionObject(ProductionObjectConfigSO p_config) => Config = p_config;

        public ProductionObjectConfigSO Config { get; }
    }

    public class WorkplaceAiManager
    {
        public WorkplaceAiManager(IObjectContainer p_container) => Container = p_container;

        public IObjectContainer Container { get; }

        public ProductionObject Workplace { get; private set; }

        public event Action<WorkplaceAiManager> OnWorkplaceChanged;

        public void SetWorkplace(ProductionObject p_workplace)
        {
            Workplace = p_workplace;
            OnWorkplaceChanged?.Invoke(this);
        }
    }

    public interface ISettlerAiManager
    {
        IObjectContainer Container { get; }
    }

    public class SettlerAiManager : ISettlerAiManager
    {
        public SettlerAiManager(IObjectContainer p_container) => Container = p_container;

        public IObjectContainer Container { get; }
    }

    public interface ISettlementAiSceneManager
    {
        event Action<ISettlerAiManager> OnAddSettler;

        event Action<ISettlerAiManager> OnRemoveSettler;
    }

    public class SettlementAiSceneManager : ISettlementAiSceneManager
    {
        public event Action<ISettlerAiManager> OnAddSettler;

        public event Action<ISettlerAiManager> OnRemoveSettler;

        public void AddSettler(ISettlerAiManager p_settler) => OnAddSettler?.Invoke(p_settler);

        public void RemoveSettler(ISettlerAiManager p_settler) => OnRemoveSettler?.Invoke(p_settler);
    }
}

namespace ElleLia.VF.Construction.Data
{
    public class ConstructionBlueprintSO : ScriptableObject
    {
    }
}

namespace ElleLia.VF.Construction.Logic
{
    using ElleLia.VF.Construction.Data;

    public interface IConstruction
    {
        ConstructionBlueprintSO Blueprint { get; }
    }

    public class Construction : IConstruction
    {
        public Construction(ConstructionBlueprintSO p_blueprint) => Blueprint = p_blueprint;

        public ConstructionBlueprintSO Blueprint { get; }
    }

    public interface IConstructionSceneManager
    {
        event Action<IConstruction> OnConstructionBuilt;
    }

    public class ConstructionSceneManager : IConstructionSceneManager
    {
        public event Action<IConstruction> OnConstructionBuilt;

        public void Build(ConstructionBlueprintSO p_blueprint) => OnConstructionBuilt?.Invoke(new Construction(p_blueprint));
    }
}

namespace ElleLia.VF.Interaction.Data
{
    public class InteractionDefinitionSO : ScriptableObject
    {
    }
}

namespace ElleLia.VF.Interaction.Logic
{
    using ElleLia.VF.Interaction.Data;

    public interface IInteractableObjectManager
    {
        InteractionDefinitionSO InteractionDefinition { get; }
    }

    public class InteractableObjectManager : IInteractableObjectManager
    {
        public InteractableObjectManager(InteractionDefinitionSO p_definition) => InteractionDefinition = p_definition;

        public InteractionDefinitionSO InteractionDefinition { get; }
    }

    public interface IInteractionPlayerManager
    {
        event Action<IInteractableObjectManager, RaycastHit> OnFinishInteraction;

        event Action<IInteractableObjectManager, RaycastHit> OnSelectInteractable;
    }

    public class InteractionPlayerManager : IInteractionPlayerManager
    {
        public event Action<IInteractableObjectManager, RaycastHit> OnFinishInteraction;

        public event Action<IInteractableObjectManager, RaycastHit> OnSelectInteractable;

        public void Select(IInteractableObjectManager p_interactable) => OnSelectInteractable?.Invoke(p_interactable, default);

        public void Finish(IInteractableObjectManager p_interactable) => OnFinishInteraction?.Invoke(p_interactable, default);
    }
}

namespace ElleLia.VF.Dialogues.Data
{
    [Serializable]
    public class DialogueReference
    {
        public string Actor;
    }
}

namespace ElleLia.VF.Dialogues.Logic
{
    using ElleLia.VF.Dialogues.Data;

    public interface IInterlocutorInteractableManager
    {
        void SetDialogueReference(DialogueReference p_dialogueReference);
    }

    public class InterlocutorInteractableManager : IInterlocutorInteractableManager
    {
        public DialogueReference DialogueReference { get; private set; }

        public void SetDialogueReference(DialogueReference p_dialogueReference) => DialogueReference = p_dialogueReference;
    }
}

namespace ElleLia.VF.Tutorial.Entrance.Logic
{
    public interface ITutorialEntranceSceneManager
    {
        event Action OnAnimationStarted;

        event Action OnAnimationEnded;
    }

    public class TutorialEntranceSceneManager : ITutorialEntranceSceneManager
    {
        public event Action OnAnimationStarted;

        public event Action OnAnimationEnded;

        public void StartAnimation() => OnAnimationStarted?.Invoke();

        public void EndAnimation() => OnAnimationEnded?.Invoke();
    }
}

namespace ElleLia.VF.UI.Presentation
{
    public abstract class SubpanelUIController : PanelController
    {
        protected SubpanelUIController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
        }

        /// <summary>The subpanel's mark on the player panels' tab bar.</summary>
        public Transform Selection { get; } = new GameObject("Selection").transform;
    }

    public abstract class SubpanelUIControllerSchemeSO : PanelControllerSchemeSO
    {
    }

    public class PlayerPanelsUIController : PanelController
    {
        private SubpanelUIController _shownSubpanel;

        public PlayerPanelsUIController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
        }

        public void SwitchSubpanel(SubpanelUIController p_subpanel)
        {
            _shownSubpanel?.ShowHidePanel(false);
            _shownSubpanel = p_subpanel;
            p_subpanel.ShowHidePanel();
        }
    }

    public class HUDPanelController : PanelController
    {
        public HUDPanelController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
        }
    }
}

namespace ElleLia.VF.UI.Logic
{
    using System.Collections;
    using ElleLia.Core.UI.Logic;
    using ElleLia.VF.UI.Presentation;

    public class PanelActivationCoroutineController : MonoBehaviour
    {
        public event Action OnReadyToBeActivated;

        /// <summary>Waits, from the next frame on, until no panel but the HUD is shown, then raises OnReadyToBeActivated.</summary>
        public void WaitUntilReadyToBeActivated(IUiSceneManager p_uiSceneManager, ICoroutinesSceneManager p_coroutinesManager)
        {
            p_coroutinesManager.StopAllCoroutines(this);
            p_coroutinesManager.StartCoroutine(WaitUntilReady(p_uiSceneManager), this);
        }

        private IEnumerator WaitUntilReady(IUiSceneManager p_uiSceneManager)
        {
            do
            {
                yield return null;
            }
            while (p_uiSceneManager.GetActivePanels().Exists(x => !(x is HUDPanelController)));

            OnReadyToBeActivated?.Invoke();
        }
    }
}
