/*
 * Backs the page for one slideshow. It exposes photo count and pin state for binding, plus
 * commands to play, edit, add, delete, pin or unpin, and return to the slideshow list. The
 * slideshow comes from the constructor, but it is replaced when the navigation query carries a
 * SlideshowId. Pin state is not cached: IsPinned asks the tile service on each read.
 * OnPinnedChanged notifies listeners and refreshes PinText after that state may have changed.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;

using Microsoft.Phone.Controls;

using Lornetro.Services;
using Lornetro.Core;
using Lornetro.StoryShow.Models;
using Lornetro.StoryShow.Services;
using Lornetro.StoryShow.Views;

using NavigationService = Lornetro.Services.NavigationService;

namespace Lornetro.StoryShow.ViewModels
{
    public class SlideshowViewModel : NavigableViewModel
    {
        #region Constructors
        public SlideshowViewModel(Slideshow slideshow)
        {
            Slideshow = slideshow;
            // Subscribes to the photo collection so that HasPhotos and PhotoCount are re-raised on
            // each change.
            Slideshow.Photos.CollectionChanged += OnPhotosCollectionChanged;

            PlayCommand = new DelegateCommand(OnPlay);
            DeleteCommand = new DelegateCommand(OnDelete);
            AddCommand = new DelegateCommand(OnAdd);
            EditCommand = new DelegateCommand(OnEdit);
            PinCommand = new DelegateCommand(OnPin);
            SlideshowsCommand = new DelegateCommand(OnSlideshows);
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised by OnPinnedChanged after a pin, an unpin or a switch of slideshow, for listeners
        /// beyond the PinText binding.
        /// </summary>
        public event EventHandler IsPinnedChanged;
        #endregion

        #region Properties
        public Slideshow Slideshow { get; private set; }

        public bool IsPinned
        {
            // Queried from the tile service on every read, so it reflects the tile's current state
            // rather than a stored flag.
            get { return SlideshowTileService.IsSlideshowPinned(Slideshow); }
        }

        public bool HasPhotos
        {
            get { return Slideshow.Photos.Count != 0; }
        }

        public int PhotoCount
        {
            get { return Slideshow.Photos.Count; }
        }

        public string PinText
        {
            // Label for the pin command; for example, it reads "unpin from start" when a tile for
            // this slideshow exists.
            get { return IsPinned ? "unpin from start" : "pin to start"; }
        }
        #endregion

        #region Commands
        public DelegateCommand PlayCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand EditCommand { get; private set; }
        public DelegateCommand PinCommand { get; private set; }
        public DelegateCommand SlideshowsCommand { get; private set; }
        #endregion

        #region Navigation
        /// <summary>
        /// A SlideshowId in the query, for example from a pinned tile, replaces the constructor's
        /// slideshow, and the photo-collection handler moves to the new one.
        /// </summary>
        public override void OnNavigatedTo(NavigationEventArgs e)
        {
            var service = ServiceLocator.Current.GetInstance<ISlideshowService>();
            
            if (NavigationContext.QueryString.ContainsKey("SlideshowId"))
            {
                var id = NavigationContext.QueryString["SlideshowId"];
                Slideshow.Photos.CollectionChanged -= OnPhotosCollectionChanged;
                Slideshow = service.GetSlideshow(Guid.Parse(id));
                Slideshow.Photos.CollectionChanged += OnPhotosCollectionChanged;
                OnPropertyChanged("Slideshow");
                // Called with null arguments to refresh HasPhotos and PhotoCount for the new
                // slideshow; the handler ignores its arguments.
                OnPhotosCollectionChanged(this, null);
                // The new slideshow may have a different pin state, so PinText and listeners are
                // refreshed.
                OnPinnedChanged();
            }
        }
        #endregion

        #region Event Handlers
        private void OnPinnedChanged()
        {
            if (IsPinnedChanged != null) 
                IsPinnedChanged(this, EventArgs.Empty);

            OnPropertyChanged("PinText");
        }

        private void OnPlay()
        {
            Lornetro.Services.NavigationService.Navigate(SlideshowPage.MakeURI(Slideshow.Id));
        }

        private void OnDelete()
        {
            var format = "Do you really want to delete {0}?";
            var text = string.Format(format, Slideshow.Name);
            var caption = "Are you sure?";

            // Nothing is removed unless the user confirms with OK.
            var result = MessageBox.Show(text, caption, MessageBoxButton.OKCancel);

            if (result == MessageBoxResult.OK)
            {
                // Any tile is removed first, so none is left pointing at the deleted slideshow.
                if (SlideshowTileService.IsSlideshowPinned(Slideshow))
                    SlideshowTileService.UnPinSlideshow(Slideshow);

                var service = ServiceLocator.Current.GetInstance<ISlideshowService>();
                service.RemoveSlideshow(Slideshow);

                // The in-memory Photos list still supplies the file names after the slideshow has
                // left the service.
                foreach (var photo in Slideshow.Photos)
                {
                    StorageHelper.DeleteBitmapFile(photo.FileName);
                }

                var configurationService = ServiceLocator.Current.GetConfigurationService();
                // Saving the configuration makes the removal persist.
                configurationService.Save();
            }
        }

        private void OnAdd()
        {
            Lornetro.Services.NavigationService.Navigate(EditSlideshowPage.MakeURI(null));
        }

        private void OnEdit()
        {
            Lornetro.Services.NavigationService.Navigate(EditSlideshowPage.MakeURI(Slideshow.Id));
        }

        private void OnPin()
        {
            // Toggles the tile according to its current state, then raises the change so PinText
            // and listeners update.
            if (SlideshowTileService.IsSlideshowPinned(Slideshow))
            {
                SlideshowTileService.UnPinSlideshow(Slideshow);
            }
            else
            {
                SlideshowTileService.PinSlideshow(Slideshow);
            }

            OnPinnedChanged();
        }

        private void OnSlideshows()
        {
            Lornetro.Services.NavigationService.Navigate(MainPage.MakeURI());
        }

        /// <summary>
        /// Ignores its sender and arguments, which lets OnNavigatedTo call it directly with null.
        /// </summary>
        private void OnPhotosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("HasPhotos");
            OnPropertyChanged("PhotoCount");
        }
        #endregion
    }
}
