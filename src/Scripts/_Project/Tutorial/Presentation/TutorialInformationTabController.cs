/*
 * Styles one tab button by fading between a selected frame and a non-selected frame. Hovering
 * previews the selected frame on tabs that aren't selected, and ToggleTabSelection marks only the
 * passed tab as selected.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Tutorial.Presentation
{
    public class TutorialInformationTabController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Button _buttonReference;
        [SerializeField]
        private CanvasGroup _nonSelectedFrame;
        [SerializeField]
        private CanvasGroup _selectedFrame;
        [SerializeField]
        private bool _isSelected;
        [SerializeField]
        private TextMeshProUGUI _label;


        public Button ButtonReference
            => _buttonReference;

        public TextMeshProUGUI Label
            => _label;


        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!_isSelected)
            {
                _nonSelectedFrame.alpha = 0f;
                _selectedFrame.alpha = 1f;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!_isSelected)
            {
                _nonSelectedFrame.alpha = 1f;
                _selectedFrame.alpha = 0f;
            }
        }

        public void ToggleTabSelection(TutorialInformationTabController p_tab)
        {
            // Calling this on every tab with the same chosen tab leaves only that tab selected.
            // For tabs A and B given A, A shows its selected frame and B shows its plain one.
            _isSelected = p_tab == this;

            _nonSelectedFrame.alpha = _isSelected ? 0f : 1f;
            _selectedFrame.alpha = _isSelected ? 1f : 0f;
        }
    }
}
