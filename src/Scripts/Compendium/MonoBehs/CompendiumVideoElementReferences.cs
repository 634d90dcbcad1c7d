/*
 * Component on the video prefab exposing what is wired for each clip. The player renders into a
 * texture that the raw image shows. The child rect gets the scaled clip size, and the outer rect
 * gets only its height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace ElleLia.VF.Tutorial.Presentation
{
    public class CompendiumVideoElementReferences : MonoBehaviour
    {
        [SerializeField] private RectTransform _rectTransformRef;
        [SerializeField] private RectTransform _childRectTransformRef;
        [SerializeField] private VideoPlayer _videoPlayerRef;
        [SerializeField] private RawImage _rawImageRef;

        public RectTransform RectTransformRef => _rectTransformRef;
        public RectTransform ChildRectTransformRef => _childRectTransformRef;
        public VideoPlayer VideoPlayerRef => _videoPlayerRef;
        public RawImage RawImageRef => _rawImageRef;
    }
}
