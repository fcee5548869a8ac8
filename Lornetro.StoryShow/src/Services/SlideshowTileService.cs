/*
 * Pins, unpins, checks and refreshes Start-screen tiles for slideshows. Each public method builds
 * the tile's key URI from the slideshow's Id through SlideshowPage.MakeURI and hands it to
 * TileService, so a tile is tied to the slideshow's identity rather than its name. Pinning and
 * updating also build fresh tile data from the slideshow's current name, thumbnail and photo
 * count.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Shell;
using Lornetro.StoryShow.Models;
using Lornetro.StoryShow.ViewModels;
using Lornetro.StoryShow.Views;
using Lornetro.Services;

namespace Lornetro.StoryShow.Services
{
    public static class SlideshowTileService
    {
        public static bool IsSlideshowPinned(Slideshow slideshow)
        {
            var uri = SlideshowPage.MakeURI(slideshow.Id);
            return TileService.IsPinned(uri);
        }

        public static void PinSlideshow(Slideshow slideshow)
        {
            var uri = SlideshowPage.MakeURI(slideshow.Id);
            var tileData = MakeSlideshowTileData(slideshow);
            TileService.Pin(uri, tileData);
        }

        public static void UnPinSlideshow(Slideshow slideshow)
        {
            var uri = SlideshowPage.MakeURI(slideshow.Id);
            TileService.UnPin(uri);
        }

        public static void UpdateSlideshowPin(Slideshow slideshow)
        {
            var uri = SlideshowPage.MakeURI(slideshow.Id);
            var tileData = MakeSlideshowTileData(slideshow);
            TileService.UpdatePin(uri, tileData);
        }

        /// <summary>
        /// The tile shows the slideshow's name as its title, its thumbnail as the background and
        /// its photo count as the tile's count.
        /// </summary>
        private static ShellTileData MakeSlideshowTileData(Slideshow slideshow)
        {
            return new StandardTileData()
            {
                Title = slideshow.Name,
                BackgroundImage = ConfigurationService.GetSlideshowThumbnailUri(slideshow),
                Count = slideshow.Photos.Count,
            };
        }
    }
}
