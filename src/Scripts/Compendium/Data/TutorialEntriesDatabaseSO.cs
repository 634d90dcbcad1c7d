/*
 * Asset that stores the serialized array of tutorial entries and exposes it through the Elements
 * property declared by the generic database base.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Data
{
    [CreateAssetMenu(menuName = "Databases/Tutorial Entries Database", fileName = "Tutorial_Entries_Database")]
    public class TutorialEntriesDatabaseSO : DatabaseSO<TutorialEntrySO>
    {
        [field: SerializeField]
        public override TutorialEntrySO[] Elements { get; set; }
    }
}
