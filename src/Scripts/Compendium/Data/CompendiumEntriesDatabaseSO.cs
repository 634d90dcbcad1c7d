/*
 * Asset that stores the serialized array of compendium entries and exposes it through the Elements
 * property declared by the generic database base.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Data
{
    [CreateAssetMenu(menuName = "Databases/Compendium Entries Database", fileName = "Compendium_Entries_Database")]
    public class CompendiumEntriesDatabaseSO : DatabaseSO<CompendiumEntrySO>
    {
        [field: SerializeField]
        public override CompendiumEntrySO[] Elements { get; set; }
    }
}
