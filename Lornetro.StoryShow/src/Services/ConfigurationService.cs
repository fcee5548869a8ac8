using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using Lornetro.Services;
using Lornetro.StoryShow.Models;

namespace Lornetro.StoryShow.Services
{
    /// <summary>
    /// A service that handles loading and saving application configurations.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Files under Shared/ShellContent can be shown on start tiles, so slideshow thumbnails are
        /// kept there.
        /// </summary>
        const string ShellContentFolder = "Shared/ShellContent";

        #region Properties

        /// <summary>
        /// Gets or sets the settings object this service operates on.
        /// </summary>
        public IsolatedStorageSettings Settings { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Load all application configurations into memory to make sure 
        /// they are ready when needed for the app.
        /// </summary>
        public void Load()
        {
            var slideshowService = ServiceLocator.Current.GetInstance<ISlideshowService>();

            Settings = IsolatedStorageSettings.ApplicationSettings;
            if (Settings.Contains("Slideshows"))
            {
                var slideshows = Settings["Slideshows"] as IEnumerable<Slideshow>;
                foreach (var slideshow in slideshows)
                {
                    // Each stored slideshow is cloned and its photos are linked back to the clone,
                    // because Photo.Slideshow is not a data member and comes back unset.
                    var model = slideshow.Clone();
                    foreach (var photo in model.Photos)
                    {
                        photo.Slideshow = model;
                        // Images are not part of the saved settings and are loaded again from
                        // their files by photo id.
                        photo.Image = StorageHelper.LoadBitmapFile(photo.FileName);
                    }
                    // The path is built from the stored slideshow, which gives the same file name
                    // as the clone only if the clone keeps the thumbnail file name.
                    model.Thumbnail = StorageHelper.LoadBitmapFile(GetSlideshowThumbnailPath(slideshow));
                    slideshowService.AddSlideshow(model);
                }
            }
        }

        /// <summary>
        /// Saves all application configurations to storage.
        /// </summary>
        public void Save()
        {
            var slideshowService = ServiceLocator.Current.GetInstance<ISlideshowService>();

            // Copied into a list so the same set is both walked and stored in the settings.
            var slideshows = slideshowService.Slideshows.ToList();
            foreach (var slideshow in slideshows)
            {
                // Save slideshow thumbnails to isostore.
                if (slideshow.Photos.Count == 0)
                {
                    // The old file goes too, so Load and a pinned tile find no removed photo.
                    slideshow.Thumbnail = null;
                    StorageHelper.DeleteBitmapFile(GetSlideshowThumbnailPath(slideshow));
                }
                else
                {
                    // The first photo becomes the thumbnail, and it is written before the tile
                    // update so a pinned tile shows the current image.
                    slideshow.Thumbnail = slideshow.Photos[0].Image;
                    StorageHelper.SaveBitmapFile(GetSlideshowThumbnailPath(slideshow), slideshow.Thumbnail);
                }

                // Update the slideshow's pinned tile if it's pinned.
                if (SlideshowTileService.IsSlideshowPinned(slideshow))
                    SlideshowTileService.UpdateSlideshowPin(slideshow);
            }
            // Saving replaces the whole stored list, so slideshows removed from the service drop
            // out of storage.
            Settings["Slideshows"] = slideshows;
            Settings.Save();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the relative path to the specified Slideshow's thumbnail, for storage usage.
        /// </summary>
        /// <param name="slideshow">The Slideshow whose thumbnail to get the path to.</param>
        /// <returns>The relative path for the Slideshow's thumbnail.</returns>
        public static string GetSlideshowThumbnailPath(Slideshow slideshow)
        {
            return ShellContentFolder + "/" + slideshow.ThumbnailFileName;
        }

        /// <summary>
        /// Gets the absolute isolated storage Uri of the specified Slideshow's thumbnail.
        /// </summary>
        /// <param name="slideshow">The Slideshow whose thumbnail to get the Uri of.</param>
        /// <returns>The absolute Uri of the Slideshow's thumbnail.</returns>
        public static Uri GetSlideshowThumbnailUri(Slideshow slideshow)
        {
            // The isostore scheme is what start tiles use to read images from the app's isolated
            // storage.
            return new Uri("isostore:/" + StorageHelper.GetBitmapFileName(GetSlideshowThumbnailPath(slideshow)), UriKind.Absolute);
        }
        #endregion
    }
}
