/*
 * Hands the slideshow that SlideshowService has just added or removed to its event handlers.
 */
using System;

namespace Lornetro.StoryShow.Models
{
    public class SlideshowEventArgs : EventArgs
    {
        public SlideshowEventArgs(Slideshow slideshow)
        {
            Slideshow = slideshow;
        }

        public Slideshow Slideshow { get; private set; }
    }
}
