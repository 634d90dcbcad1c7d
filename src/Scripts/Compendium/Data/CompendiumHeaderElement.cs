/*
 * Header content element; the presentation shows the owning entry's title as its text and applies
 * this alignment, which defaults to left.
 */
using ElleLia.VF.Tutorial.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Tutorial.Data
{
    [System.Serializable]
    public class CompendiumHeaderElement : ICompendiumElement
    {
        [field: SerializeField] public TextAlignmentOptions HeaderTextAlignmentOption { get; } = TextAlignmentOptions.Left;
        [field: SerializeField] public LocalizedString CurrentLocalizedText { get; }
    }
}
