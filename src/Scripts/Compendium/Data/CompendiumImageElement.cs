/*
 * Image content element: a sprite, plus the preferred layout height the presentation gives the
 * image row, which defaults to 437.
 */
using ElleLia.VF.Tutorial.Logic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Tutorial.Data
{
    [System.Serializable]
    public class CompendiumImageElement : ICompendiumElement
    {
        [field: SerializeField] public Sprite CurrentSprite { get; }
        [field: SerializeField][field: Tooltip("Preffered height of the image element. Default: 437")]public float Height { get; } = 437;
    }
}
