/*
 * Video content element holding a clip and a scale factor that the presentation uses to size the
 * video view.
 */
using ElleLia.VF.Tutorial.Logic;
using UnityEngine;
using UnityEngine.Video;

namespace ElleLia.VF.Tutorial.Data
{
    [System.Serializable]
    public class CompendiumVideoElement : ICompendiumElement
    {
        [field: SerializeField] public VideoClip CurrentVideo { get; }

        /// <summary>
        /// Width is scale times clip width, so 0.41 with a 1920-wide clip gives 787.2; height then
        /// follows the clip's aspect ratio.
        /// </summary>
        [field: SerializeField]
        [field: Tooltip("This value is used to calculate desired element's width, so it can later control the height via aspect ratio. \n\nDefault value: 0.45")]
        public float VideoScale { get; } = 0.41f;
    }
}
