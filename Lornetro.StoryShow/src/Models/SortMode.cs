namespace Lornetro.StoryShow.Models
{
    /// <summary>
    /// The order in which a Slideshow's photos are shown.
    /// </summary>
    public enum SortMode
    {
        /// <summary>
        /// None keeps the photos in the order they were added.
        /// </summary>
        None,
        Random,
        Date,
        Album,
        Name
    }
}
