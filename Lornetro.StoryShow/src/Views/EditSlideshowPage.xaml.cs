/*
 * Code-behind for the slideshow editing page. It creates its own EditSlideshowViewModel as
 * DataContext, binds the application bar's Save and Cancel buttons to that model's commands, and
 * forwards navigation events to it. MakeURI adds a SlideshowId query value only when an Id is
 * given. Gestures on a photo set the model's selected photo, and a tap then runs its view-photo
 * command.
 */
using System;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Navigation;
using Lornetro.Controls;
using Lornetro.StoryShow.Models;
using Lornetro.StoryShow.ViewModels;
using Microsoft.Phone.Controls;

namespace Lornetro.StoryShow.Views
{
    /// <summary>
    /// A page for editing a single Slideshow.
    /// </summary>
    public partial class EditSlideshowPage : PhoneApplicationPage
    {
        /// <summary>
        /// The values are cast to the button indexes passed to BindButtonCommand, so Save binds
        /// button 0 and Cancel binds button 1.
        /// </summary>
        private enum ApplicationBarButtons
        {
            Save,
            Cancel
        };

        #region Properties

        internal EditSlideshowViewModel ViewModel
        {
            get { return DataContext as EditSlideshowViewModel; }
        }

        #endregion

        #region Construction

        public EditSlideshowPage()
        {
            InitializeComponent();
            DataContext = new EditSlideshowViewModel();
            ApplicationBar.BindButtonCommand((int)ApplicationBarButtons.Save, ViewModel.SaveCommand);
            ApplicationBar.BindButtonCommand((int)ApplicationBarButtons.Cancel, ViewModel.CancelCommand);
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Creates an absolute Uri for navigation.
        /// </summary>
        /// <param name="slideshowId">The id of the slideshow, if the page is for editing a slideshow, or null for creating a new slideshow.</param>
        /// <returns>An absolute navigation Uri.</returns>
        public static Uri MakeURI(Guid? slideshowId = null)
        {
            if (slideshowId == null)
                return new Uri("/Views/EditSlideshowPage.xaml", UriKind.Relative);
            // Concatenation calls Guid.ToString, which puts the hyphenated 36-character form of
            // the Id into the query string.
            return new Uri("/Views/EditSlideshowPage.xaml?SlideshowId=" + slideshowId, UriKind.Relative);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // The context is assigned before the view model's handler runs, so that handler sees
            // this navigation's context.
            ViewModel.NavigationContext = NavigationContext;
            ViewModel.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            ViewModel.NavigationContext = NavigationContext;
            ViewModel.OnNavigatedFrom(e);
        }

        #endregion

        #region Gesture Handling

        private void OnGestureBegin(object sender, GestureEventArgs e)
        {
            // OnPhotoTap passes no photo to ViewPhotoCommand, so the command relies on the
            // SelectedPhoto set here. Elements whose DataContext is not a Photo leave the
            // selection unchanged.
            var dataContext = (e.OriginalSource as FrameworkElement).DataContext;
            if (dataContext is Photo)
            {
                ViewModel.SelectedPhoto = dataContext as Photo;
            }
        }

        private void OnPhotoTap(object sender, GestureEventArgs e)
        {
            ViewModel.ViewPhotoCommand.Execute(null);
        }

        #endregion
    }
}
