/*
 * Text content element: localized paragraph text, resolved when an entry is built, and its
 * alignment, which defaults to justified.
 */
using ElleLia.VF.Tutorial.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Tutorial.Data
{
    [System.Serializable]
    public class CompendiumTextElement : ICompendiumElement
    {
        [field: SerializeField] public LocalizedString CurrentLocalizedText { get; }
        [field: SerializeField] public TextAlignmentOptions TextAlignmentOption { get; } = TextAlignmentOptions.Justified;
    }
}
