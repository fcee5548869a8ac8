/*
 * Keeps slideshows in memory, keyed by their Id. The add and remove methods raise SlideshowAdded
 * or SlideshowRemoved only after the dictionary has changed. Photos are found by searching every
 * show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lornetro.StoryShow.Models;

namespace Lornetro.StoryShow.Services
{
    public class SlideshowService : ISlideshowService
    {
        #region ISlideshowService Members

        private Dictionary<Guid, Slideshow> slideshows = new Dictionary<Guid,Slideshow>();

		public event EventHandler<SlideshowEventArgs> SlideshowAdded;
		public event EventHandler<SlideshowEventArgs> SlideshowRemoved;

        /// <summary>
        /// Returns the live dictionary values. Adding or removing a show while a caller enumerates
        /// them makes that enumeration throw.
        /// </summary>
        public IEnumerable<Models.Slideshow> Slideshows
        {
            get { return slideshows.Values; }
        }

        public Models.Slideshow GetSlideshow(Guid id)
        {
            Slideshow slideshow;
            if (!slideshows.TryGetValue(id, out slideshow))
                return null;
            return slideshow;
        }

        public void AddSlideshow(Models.Slideshow slideshow)
        {
            // Ids already present are rejected before insertion. A clone shares its source's Id,
            // so adding it beside the source throws.
            if (GetSlideshow(slideshow.Id) != null)
                throw new ArgumentException("Slideshow");
            slideshows.Add(slideshow.Id, slideshow);

        	if (SlideshowAdded != null)
        		SlideshowAdded(this, new SlideshowEventArgs(slideshow));
        }

        public void RemoveSlideshow(Models.Slideshow slideshow)
        {
            if (GetSlideshow(slideshow.Id) == null)
                throw new ArgumentException("Slideshow");
            slideshows.Remove(slideshow.Id);

        	if (SlideshowRemoved != null)
        		SlideshowRemoved(this, new SlideshowEventArgs(slideshow));
        }

        /// <summary>
        /// Searches each show's photos in order and returns the first match. It returns null when
        /// no show holds that Id.
        /// </summary>
        public Photo GetPhoto(Guid id)
        {
        	foreach (var slideshow in slideshows.Values)
        	{
				Photo photo = slideshow.Photos.FirstOrDefault(x => x.Id == id);
				if (photo != null)
					return photo;
        	}
        	return null;
        }

        #endregion
    }
}
