/*
 * Watches settlers joining and leaving the settlement. For each configured tutorial settler, it
 * records the first settler whose workplace takes that settler's workplace config. Each match is
 * stored under the settler's dialogue actor in SelectedSettlers, and its config leaves the pending
 * list so it is claimed once. Dispose must be called to unhook the settlement events.
 */
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Tutorial.Data;
using System.Collections.Generic;
using System.Linq;

namespace ElleLia.VF.Tutorial.Logic
{
    public class TutorialSettlersController
    {
        private readonly List<TutorialSettler> _settlersData;

        private readonly ISettlementAiSceneManager _settlementAiSceneManager;

        private readonly Dictionary<string, WorkplaceAiManager> _selectedSettlers = new Dictionary<string, WorkplaceAiManager>();

        public IReadOnlyDictionary<string, WorkplaceAiManager> SelectedSettlers
            => _selectedSettlers;

        public TutorialSettlersController(TutorialSettler[] p_settlersData, ISettlementAiSceneManager p_settlementAiSceneManager)
        {
            _settlersData = p_settlersData.ToList();
            _settlementAiSceneManager = p_settlementAiSceneManager;

            _settlementAiSceneManager.OnAddSettler += SettlerAddedHandler;
            _settlementAiSceneManager.OnRemoveSettler += SettlerRemovedHandler;
        }

        public void Dispose()
        {
            _settlementAiSceneManager.OnAddSettler -= SettlerAddedHandler;
            _settlementAiSceneManager.OnRemoveSettler -= SettlerRemovedHandler;
        }

        private void SettlerAddedHandler(ISettlerAiManager p_settlerManager)
        {
            // Removing before adding stops a settler that is added twice from getting two
            // subscriptions.
            p_settlerManager.Container.GetElement<WorkplaceAiManager>().OnWorkplaceChanged -= SettlerWorkplaceChanged;
            p_settlerManager.Container.GetElement<WorkplaceAiManager>().OnWorkplaceChanged += SettlerWorkplaceChanged;
        }

        private void SettlerRemovedHandler(ISettlerAiManager p_settlerManager)
        {
            p_settlerManager.Container.GetElement<WorkplaceAiManager>().OnWorkplaceChanged -= SettlerWorkplaceChanged;
        }

        private void SettlerWorkplaceChanged(WorkplaceAiManager p_settlerWorkplaceManager)
        {
            // A settler whose new workplace matches no pending config is skipped and keeps
            // listening for later changes.
            TutorialSettler settler = _settlersData.FirstOrDefault(x => x.WorkplaceConfig == p_settlerWorkplaceManager.Workplace.Config);
            if (settler == null)
            {
                return;
            }

            // The claimed settler stops listening and its config leaves the list; if the actor is
            // already a key in the dictionary, its value is overwritten.
            p_settlerWorkplaceManager.OnWorkplaceChanged -= SettlerWorkplaceChanged;
            _settlersData.Remove(settler);
            _selectedSettlers[settler.Dialogue.Actor] = p_settlerWorkplaceManager;
        }
    }
}
