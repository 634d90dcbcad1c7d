namespace ElleLia.VF.Tutorial.Logic
{
    /// <summary>
    /// An element of a <see cref="Data.CompendiumEntrySO"/>'s content: a header, a text, an image or a video.
    /// </summary>
    public interface ICompendiumElement
    {
    }
}
