using System;
using System.Collections.Generic;
using Lornetro.StoryShow.Models;

namespace Lornetro.StoryShow.Services
{
    /// <summary>
    /// Defines a service that handles the lifetime of Slideshows.
    /// </summary>
    public interface ISlideshowService
    {
        /// <summary>
        /// Signals that a Slideshow has been added to the service.
        /// </summary>
        event EventHandler<SlideshowEventArgs> SlideshowAdded;

        /// <summary>
        /// Signals that a Slideshow has been removed from the service.
        /// </summary>
        event EventHandler<SlideshowEventArgs> SlideshowRemoved;

        /// <summary>
        /// Gets the available Slideshows.
        /// </summary>
        IEnumerable<Slideshow> Slideshows { get; }

        /// <summary>
        /// Gets a slideshow with the given Id.
        /// </summary>
        /// <param name="id">The Slideshow's Id.</param>
        /// <returns>The slideshow, if it exists, or null otherwise.</returns>
        Slideshow GetSlideshow(Guid id);

        /// <summary>
        /// Adds a slideshow to the service.
        /// </summary>
        /// <param name="slideshow">The slideshow to add.</param>
        void AddSlideshow(Slideshow slideshow);

        /// <summary>
        /// Removes a slideshow from the service.
        /// </summary>
        /// <param name="slideshow">The Slideshow to remove.</param>
        void RemoveSlideshow(Slideshow slideshow);

        /// <summary>
        /// Gets a photo by its id.
        /// </summary>
        /// <param name="id">The id of the photo.</param>
        /// <returns>The photo if found, null otherwise.</returns>
        Photo GetPhoto(Guid id);
    }
}
