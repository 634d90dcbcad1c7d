/*
 * Serializable settings for the tutorial scene: a notification icon and text, the tutorial
 * settlers and a save reference. NotificationText resolves the localized string again on every
 * read.
 */
using ElleLia.Core.Save.Data;
using ElleLia.VF.Dialogues.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Tutorial.Data
{
    [System.Serializable]
    public class TutorialSceneData
    {
        [SerializeField] private Sprite _notificationIcon;
        [SerializeField] private LocalizedString _notifiactionText;
        [SerializeField] private TutorialSettler[] _settlers;
        [SerializeField] private SaveContainerElementRefSO _saveRef;
        
        public Sprite NotificationIcon => _notificationIcon;
        public string NotificationText => _notifiactionText.GetLocalizedString();
        public TutorialSettler[] Settlers => _settlers;
        public SaveContainerElementRefSO SaveRef => _saveRef;
    }

    /// <summary>
    /// Pairs a workplace config with the dialogue reference for one tutorial settler.
    /// </summary>
    [System.Serializable]
    public class TutorialSettler
    {
        public ProductionObjectConfigSO WorkplaceConfig;
        public DialogueReference Dialogue;
    }
}
