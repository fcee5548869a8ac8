using System;

namespace Lornetro.StoryShow.Models
{
    /// <summary>
    /// Contains information about a Slideshow-related event.
    /// </summary>
    public class SlideshowEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the affected slideshow so listeners can find the view model that wraps it.
        /// </summary>
        public SlideshowEventArgs(Slideshow slideshow)
        {
            Slideshow = slideshow;
        }

        /// <summary>
        /// Gets a reference to the slideshow this event is for.
        /// </summary>
        public Slideshow Slideshow { get; private set; }
    }
}
