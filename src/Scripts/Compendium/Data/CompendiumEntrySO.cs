/*
 * Asset describing one compendium entry: a localized title plus an ordered list of content
 * elements, which the presentation turns into UI in list order.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Tutorial.Logic;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Tutorial.Data
{
    [CreateAssetMenu(menuName = "Definitions/Tutorial/Compendium Entry", fileName = "Compendium_Entry")]
    public class CompendiumEntrySO : DatabaseElementSO
    {
        [SerializeField] private LocalizedString _title;

        [OdinSerialize] private readonly List<ICompendiumElement> _elements = new List<ICompendiumElement>();

        public LocalizedString Title => _title;
        public List<ICompendiumElement> Elements => _elements;
        /// <summary>
        /// Display name is the asset name with underscores replaced by spaces, so Compendium_Entry
        /// becomes Compendium Entry.
        /// </summary>
        public override string ElementName => name.Replace("_", " ");
    }
}
