/*
 * Component on the image prefab exposing the Image that receives the sprite and the LayoutElement
 * whose preferred height is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Tutorial.Presentation
{
    public class CompendiumImageElementReferences : MonoBehaviour
    {
        [SerializeField] private Image _imageRef;
        [SerializeField] private LayoutElement _layoutElement;

        public Image ImageRef => _imageRef;
        public LayoutElement LayoutElement => _layoutElement;
    }
}
