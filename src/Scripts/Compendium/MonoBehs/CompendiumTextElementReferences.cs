/*
 * Component on the text prefab exposing the text field that receives the localized paragraph and
 * its alignment.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Tutorial.Presentation
{
    public class CompendiumTextElementReferences : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _textRef;
        public TextMeshProUGUI TextRef => _textRef;
    }
}
