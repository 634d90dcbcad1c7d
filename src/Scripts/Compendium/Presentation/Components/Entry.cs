/*
 * Renders one compendium entry's content into a content rect. For each content element, in list
 * order, it spawns a runtime child from the matching template. Each Update hides the content,
 * clears the previous entry through OnReset, rebuilds it and then shows it again. Each video
 * element gets its own render texture, kept in a list so that OnReset can release it before the
 * next build.
 */
using System.Collections.Generic;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Tutorial.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace ElleLia.VF.Tutorial.Presentation
{
    internal partial class CompendiumPresentation
    {
        public class Entry
        {
            private readonly UiElement _imageElement;
            private readonly UiElement _textElement;
            private readonly UiElement _videoElement;
            private readonly UiElement _headerElement;
            private readonly RectTransform _content;
            /// <summary>
            /// Render textures created for the current entry's videos; 10 is only the initial
            /// capacity.
            /// </summary>
            private readonly List<RenderTexture> _renderTextures;

            public Entry(UiElement p_uiElement, UiElement p_imageElement, UiElement p_textElement, UiElement p_videoElement, UiElement p_headerElement)
            {
                _content = p_uiElement.Transform;
                _imageElement = p_imageElement;
                _textElement = p_textElement;
                _videoElement = p_videoElement;
                _headerElement = p_headerElement;
                _renderTextures = new List<RenderTexture>(10);
            }

            public void Update(CompendiumEntrySO p_entry)
            {
                // Hidden during the rebuild and re-enabled at the end, so new children are added
                // to an inactive hierarchy.
                _content.gameObject.SetActive(false);
                OnReset();

                foreach (var element in p_entry.Elements)
                {
                    // A type pattern picks the template; an element of any other type adds
                    // nothing.
                    switch (element)
                    {
                        case CompendiumImageElement imgElement:
                            var imageElementReferences = _imageElement.AddRuntimeElement().GetComponent<CompendiumImageElementReferences>();
                            imageElementReferences.ImageRef.sprite = imgElement.CurrentSprite;
                            imageElementReferences.LayoutElement.preferredHeight = imgElement.Height;
                            break;
                        case CompendiumTextElement txtElement:
                            var textElementReference = _textElement.AddRuntimeElement().GetComponent<CompendiumTextElementReferences>();
                            textElementReference.TextRef.SetText(txtElement.CurrentLocalizedText.GetLocalizedString());
                            textElementReference.TextRef.alignment = txtElement.TextAlignmentOption;
                            break;
                        case CompendiumHeaderElement headerElement:
                            var headerRef = _headerElement.AddRuntimeElement().GetComponent<CompendiumHeaderElementReferences>();
                            // Header text comes from the entry's title, so every header in one
                            // entry shows the same text.
                            headerRef.HeaderRef.SetText(p_entry.Title.GetLocalizedString());
                            headerRef.HeaderRef.alignment = headerElement.HeaderTextAlignmentOption;
                            break;
                        case CompendiumVideoElement videoElement:
                            var videoElementReferences = _videoElement.AddRuntimeElement().GetComponent<CompendiumVideoElementReferences>();
                            // The texture is always 800 by 450 whatever the clip's size; only the
                            // on-screen rects follow the clip.
                            var renderTexture = new RenderTexture(800, 450, 0, RenderTextureFormat.ARGB32);
                            _renderTextures.Add(renderTexture);

                            // Height over width, with a float cast so the division is not integer
                            // division; a 1920 by 1080 clip gives 0.5625.
                            var aspectRatio = (float) videoElement.CurrentVideo.height / videoElement.CurrentVideo.width;
                            // With scale 0.41 and a 1920 by 1080 clip, the child rect becomes
                            // 787.2 by 442.8.
                            var width = videoElement.VideoScale * videoElement.CurrentVideo.width;
                            videoElementReferences.RawImageRef.texture = renderTexture;
                            videoElementReferences.VideoPlayerRef.targetTexture = renderTexture;
                            videoElementReferences.VideoPlayerRef.clip = videoElement.CurrentVideo;
                            videoElementReferences.ChildRectTransformRef.sizeDelta = new Vector2(width, width * aspectRatio);
                            // The outer rect takes only the height; a zero width delta leaves its
                            // width to its anchors.
                            videoElementReferences.RectTransformRef.sizeDelta = new Vector2(0f, width * aspectRatio);
                            break;
                    }
                }

                _content.gameObject.SetActive(true);
            }

            /// <summary>
            /// Runs at the start of each Update: it releases every video render texture, empties
            /// the list and destroys the runtime children of all four templates.
            /// </summary>
            public void OnReset()
            {
                // Release frees each texture's GPU resources; the texture objects themselves are
                // not destroyed here.
                foreach (var textureRef in _renderTextures)
                    textureRef.Release();

                _renderTextures.Clear();
                _imageElement.DestroyAllRuntimeElements();
                _textElement.DestroyAllRuntimeElements();
                _videoElement.DestroyAllRuntimeElements();
                _headerElement.DestroyAllRuntimeElements();
            }
        }
    }
}
