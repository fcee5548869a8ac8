/*
 * Drives the page that creates a new slideshow or edits an existing one. On forward navigation it
 * either loads the slideshow named by the SlideshowId query value and edits a clone of it, or
 * starts a blank slideshow. When the page is deactivated, the working copy and the pivot index go
 * into PhoneApplicationService state; they are restored on return, and the photo images are
 * reloaded from storage. Photos picked from the library or the camera arrive as ChosenImage and
 * are added on the next OnNavigatedTo. Save writes the edits, deletes the files of removed photos,
 * saves the configuration and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Media.Imaging;

using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

using Lornetro.Services;
using Lornetro.Core;
using Lornetro.StoryShow.Models;
using Lornetro.StoryShow.Services;

using NavigationService = Lornetro.Services.NavigationService;

namespace Lornetro.StoryShow.ViewModels
{
    public class EditSlideshowViewModel : NavigableViewModel
    {
        #region Constructors
        public EditSlideshowViewModel()
        {
            // Save is guarded by OnCanSave, so it stays disabled until the slideshow has a
            // non-blank name.
            SaveCommand = new DelegateCommand(OnSave, OnCanSave);
            CancelCommand = new DelegateCommand(OnCancel);
            ViewPhotoCommand = new DelegateCommand(OnViewPhoto);
            DeletePhotoCommand = new DelegateCommand(OnDeletePhoto);
            AddPhotoCommand = new DelegateCommand(OnAddPhoto);
            AddSnapshotCommand = new DelegateCommand(OnAddSnapshot);

            // The chooser and camera tasks are created once, with Completed handlers that only
            // store the picked image; turning it into a photo waits for OnNavigatedTo.
            photoChooserTask = new PhotoChooserTask();
            photoChooserTask.Completed += OnPhotoChooserTaskCompleted;
            
            cameraCaptureTask = new CameraCaptureTask();
            cameraCaptureTask.Completed += OnCameraCaptureTaskCompleted;
        }
        #endregion


        #region Properties
        /// <summary>
        /// Null when creating a new slideshow; otherwise the stored slideshow, which is not touched
        /// until OnSave passes the working copy to its Duplicate.
        /// </summary>
        public Slideshow OriginalSlideshow { get; set; }

        /// <summary>
        /// The working copy the page binds to: either a clone of OriginalSlideshow or a new
        /// Slideshow.
        /// </summary>
        public Slideshow Slideshow { get; set; }

        public string Title
        {
            get
            {
                // Uses the original's name rather than the working copy's, so the title does not
                // follow unsaved name edits.
                if (OriginalSlideshow !=null)
                    return OriginalSlideshow.Name.ToUpper();
                else
                    return "NEW SHOW";
            }
        }

        /// <summary>
        /// The fixed set of allowed durations; OnNavigatedTo resets any other Slideshow.Duration to
        /// the first entry, 1.0.
        /// </summary>
        public double[] Durations
        {
            get { return durations; }
        }

        public SortMode[] SortModes
        {
            get { return EnumHelper.GetValues<SortMode>(); }
        }

        public TransitionMode[] TransitionModes
        {
            get { return EnumHelper.GetValues<TransitionMode>(); }
        }

        int selectedPivotIndex;
        public int SelectedPivotIndex
        {
            get { return selectedPivotIndex; }
            set { SetValue("SelectedPivotIndex", ref selectedPivotIndex, value); }
        }

        Photo selectedPhoto;
        public Photo SelectedPhoto
        {
            get { return selectedPhoto; }
            set { SetValue("SelectedPhoto", ref selectedPhoto, value); }
        }

        public bool HasPhotos
        {
            // Re-raised by OnPhotosCollectionChanged whenever the working copy's Photos change, so
            // bindings follow adds and deletions.
            get { return Slideshow.Photos.Count > 0;  }
        }

        /// <summary>
        /// Set by the chooser or camera callback, then consumed and cleared by the next
        /// OnNavigatedTo.
        /// </summary>
        public BitmapImage ChosenImage { get; private set; }
        #endregion


        #region Commands
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }
        public DelegateCommand ViewPhotoCommand { get; private set; }
        public DelegateCommand DeletePhotoCommand { get; private set; }
        public DelegateCommand AddPhotoCommand { get; private set; }
        public DelegateCommand AddSnapshotCommand { get; private set; }
        #endregion

        #region Navigation
        /// <summary>
        /// The order of steps matters. The slideshow is chosen first, then replaced by any saved
        /// state, then its duration is corrected, then a pending image is added. Change
        /// notifications and handlers come last, so they attach to whichever Slideshow ends up
        /// current.
        /// </summary>
        public override void OnNavigatedTo(NavigationEventArgs e)
        {
            var service = ServiceLocator.Current.GetInstance<ISlideshowService>();

            // A back navigation keeps the existing working copy, so returning to the page does not
            // reload it and lose the edits.
            if (e.NavigationMode != NavigationMode.Back)
            {
                if (NavigationContext.QueryString.ContainsKey("SlideshowId"))
                {
                    var id = NavigationContext.QueryString["SlideshowId"];
                    // Guid.Parse throws on a malformed id; the clone, not the stored slideshow, is
                    // what gets edited.
                    OriginalSlideshow = service.GetSlideshow(Guid.Parse(id));
                    Slideshow = OriginalSlideshow.Clone();
                }
                else
                {
                    OriginalSlideshow = null;
                    Slideshow = new Slideshow();
                }
            }

            var state = PhoneApplicationService.Current.State;
            
            // Saved state exists only after OnDeactivated. Each key is removed once it is read, so
            // a later visit does not restore stale values.
            if (state.ContainsKey("SelectedPivotIndex"))
            {
                SelectedPivotIndex = (int)state["SelectedPivotIndex"];
                state.Remove("SelectedPivotIndex");
            }

            if (state.ContainsKey("Slideshow"))
            {
                // The restored slideshow replaces whatever was chosen above.
                Slideshow = (Slideshow)state["Slideshow"];
                state.Remove("Slideshow");

                // Each restored photo gets its back-reference set and its image reloaded from the
                // file named by its FileName.
                foreach(var photo in Slideshow.Photos)
                {
                    photo.Slideshow = Slideshow;
                    photo.Image = StorageHelper.LoadBitmapFile(photo.FileName);
                }
            }

            // A duration outside the list, for example 12.0, becomes 1.0, so Duration always
            // matches one of the offered values.
            if (!Durations.Contains(Slideshow.Duration)) 
                Slideshow.Duration = Durations[0];

            // A pending image becomes a new photo. It is written to storage under the photo's
            // FileName at once, added and selected, then cleared so it cannot be added twice.
            if (ChosenImage != null)
            {
                var photo = new Photo();
                photo.Slideshow = Slideshow;
                photo.Image = ChosenImage;
                StorageHelper.SaveBitmapFile(photo.FileName, ChosenImage);
                Slideshow.Photos.Add(photo);
                SelectedPhoto = photo;
                ChosenImage = null;
            }

            RaiseSlideshowChanged();
        }

        /// <summary>
        /// Pairs with the state reads in OnNavigatedTo, which remove these keys after restoring
        /// them.
        /// </summary>
        public override void OnDeactivated()
        {
            // Hack to store also the complete Slideshow with photos
            PhoneApplicationService.Current.State["SelectedPivotIndex"] = SelectedPivotIndex;
            PhoneApplicationService.Current.State["Slideshow"] = Slideshow;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Refreshes every binding that depends on Slideshow and attaches its handlers; call it
        /// after Slideshow may have been replaced.
        /// </summary>
        private void RaiseSlideshowChanged()
        {
            OnPropertyChanged("OriginalSlideshow");
            OnPropertyChanged("Slideshow");
            OnPropertyChanged("Title");
            OnPropertyChanged("HasPhotos");

            // Handlers are attached on every navigation, so any left from an earlier visit to the
            // same Slideshow are removed first.
            Slideshow.PropertyChanged -= OnSlideshowPropertyChanged;
            Slideshow.PropertyChanged += OnSlideshowPropertyChanged;
            Slideshow.Photos.CollectionChanged -= OnPhotosCollectionChanged;
            Slideshow.Photos.CollectionChanged += OnPhotosCollectionChanged;

            // Save's enabled state depends on the name, which may differ on a newly assigned
            // Slideshow.
            SaveCommand.RaiseCanExecuteChanged();
        }

        private void OnPhotosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("HasPhotos");
        }

        private void OnSlideshowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name affects OnCanSave, so other property changes leave the command alone.
            if (e.PropertyName == "Name")
            {
                SaveCommand.RaiseCanExecuteChanged();
            }
        }

        private void OnSave()
        {
            // The name is trimmed before storing. A new slideshow is added to the service, and an
            // existing one is passed the working copy through Duplicate.
            Slideshow.Name = Slideshow.Name.Trim();

            if (OriginalSlideshow == null)
            {
                var service = ServiceLocator.Current.GetInstance<ISlideshowService>();
                service.AddSlideshow(Slideshow);
            }
            else
            {
                OriginalSlideshow.Duplicate(Slideshow);
            }

            // The files of deleted photos are removed only at this point, so cancelling leaves
            // them on disk.
            foreach (var photo in deletedPhotos)
            {
                StorageHelper.DeleteBitmapFile(photo.FileName);
            }

            var configurationService = ServiceLocator.Current.GetConfigurationService();
            configurationService.Save();

            Lornetro.Services.NavigationService.GoBack();
        }

        private bool OnCanSave()
        {
            // Save is disabled when Slideshow is still null, or when the name is empty after
            // trimming, such as a name of three spaces.
            if (Slideshow == null)
                return false;

            if (Slideshow.Name.Trim().Length == 0)
                return false;

            return true;
        }

        private void OnCancel()
        {
            Lornetro.Services.NavigationService.GoBack();
        }

        private void OnViewPhoto()
        {
        }

        private void OnDeletePhoto()
        {
            if (SelectedPhoto != null)
            {
                // The photo is only recorded here; its file is deleted later by OnSave.
                deletedPhotos.Add(SelectedPhoto);
                Slideshow.Photos.Remove(SelectedPhoto);
                SelectedPhoto = null;
            }
        }

        private void OnAddPhoto()
        {
            photoChooserTask.Show();
        }

        private void OnAddSnapshot()
        {
            cameraCaptureTask.Show();
        }

        private void OnPhotoChooserTaskCompleted(object sender, PhotoResult e)
        {
            // Cancelled or failed picks are ignored. The image is only stored here and becomes a
            // photo when the page is navigated to again.
            if (e.TaskResult != TaskResult.OK) return;

            ChosenImage = ImageHelper.StreamToBitmapImage(e.ChosenPhoto);
        }

        private void OnCameraCaptureTaskCompleted(object sender, PhotoResult e)
        {
            // Same as the chooser callback, but for camera shots.
            if (e.TaskResult != TaskResult.OK) return;

            ChosenImage = ImageHelper.StreamToBitmapImage(e.ChosenPhoto);
        }
        #endregion

        static double[] durations = { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0, 9.0, 10.0, 15.0, 20.0 };

        PhotoChooserTask photoChooserTask;
        CameraCaptureTask cameraCaptureTask;
        /// <summary>
        /// Photos removed during this edit, whose files OnSave deletes.
        /// </summary>
        List<Photo> deletedPhotos = new List<Photo>();
    }
}
