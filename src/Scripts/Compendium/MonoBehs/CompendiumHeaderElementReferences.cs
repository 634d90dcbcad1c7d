/*
 * Component on the header prefab exposing the text field that receives the entry title.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Tutorial.Presentation
{
    public class CompendiumHeaderElementReferences : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _headerRef;
        public TextMeshProUGUI HeaderRef => _headerRef;
    }
}
