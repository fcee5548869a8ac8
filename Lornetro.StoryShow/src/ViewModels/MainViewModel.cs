/*
 * Backs the home page. It keeps one SlideshowViewModel per Slideshow by listening to the slideshow
 * service's add and remove events, and it exposes commands that navigate to the edit, settings and
 * about pages. The selection survives leaving the page: its Id is written to the phone application
 * state on navigation away and looked up again through the service on return.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lornetro.Core;
using Lornetro.Services;
using Lornetro.StoryShow.Models;
using Lornetro.StoryShow.Services;
using Lornetro.StoryShow.Views;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
using System.Diagnostics.Contracts;

namespace Lornetro.StoryShow.ViewModels
{
    /// <summary>
    /// A view model that represents the data for MainPage.
    /// </summary>
    public class MainViewModel : NavigableViewModel
    {
        #region Construction

        public MainViewModel()
        {
            SlideshowViewModels = new ObservableCollection<SlideshowViewModel>();

            AddCommand = new DelegateCommand(OnAdd);
            SettingsCommand = new DelegateCommand(OnSettings);
            AboutCommand = new DelegateCommand(OnAbout);
            
            // The subscription is made in the constructor, and the service's current Slideshows
            // are not enumerated here. So only slideshows whose add event reaches this instance
            // get a view model.
            var service = ServiceLocator.Current.GetInstance<ISlideshowService>();
            service.SlideshowAdded += OnSlideshowAdded;
            service.SlideshowRemoved += OnSlideshowRemoved;
        }
        
		#endregion

		#region Properties

        /// <summary>
        /// Gets the collection of SlideshowViewModels.
        /// </summary>
		public ObservableCollection<SlideshowViewModel> SlideshowViewModels { get; private set; }

        /// <summary>
        /// Gets or sets the selected SlideshowViewModel.
        /// </summary>
        public SlideshowViewModel SelectedSlideshowViewModel { get; set; }

        /// <summary>
        /// Gets whether or not there are slideshows.
        /// </summary>
        public bool HasSlideshows { get { return SlideshowViewModels.Count > 0; } }
        
		#endregion

        #region Commands

        /// <summary>
        /// Gets the command that displays the app's Add page.
        /// </summary>
        public DelegateCommand AddCommand { get; private set; }
     
        /// <summary>
        /// Gets the command that displays the app's Settings page.
        /// </summary>
        public DelegateCommand SettingsCommand { get; private set; }

        /// <summary>
        /// Gets the command that displays the app's About page.
        /// </summary>
        public DelegateCommand AboutCommand { get; private set; }

        #endregion

        #region Page Overrides

        public override void OnNavigatedTo(NavigationEventArgs e)
        {
            var service = ServiceLocator.Current.GetInstance<ISlideshowService>();
            if(PhoneApplicationService.Current.State.ContainsKey("SelectedSlideshow"))
            {
                // The entry is removed as soon as it is read, so it is applied only once.
                // FirstOrDefault leaves the selection null when no view model wraps the slideshow,
                // for example when GetSlideshow found nothing.
                var id = (Guid)PhoneApplicationService.Current.State["SelectedSlideshow"];
                PhoneApplicationService.Current.State.Remove("SelectedSlideshow");
                var selectedSlideshow = service.GetSlideshow(id);
                SelectedSlideshowViewModel = SlideshowViewModels.FirstOrDefault(x => x.Slideshow == selectedSlideshow);
            }
        }

        public override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // With no selection nothing is written, so the next OnNavigatedTo finds no key and
            // leaves SelectedSlideshowViewModel as it is.
            if (SelectedSlideshowViewModel != null)
                PhoneApplicationService.Current.State["SelectedSlideshow"] = SelectedSlideshowViewModel.Slideshow.Id;
        }
        #endregion

        private void OnAdd()
        {
            Lornetro.Services.NavigationService.Navigate(EditSlideshowPage.MakeURI());
        }

        private void OnSettings()
        {
            Lornetro.Services.NavigationService.Navigate(SettingsPage.MakeURI());
        }

        private void OnAbout()
        {
            Lornetro.Services.NavigationService.Navigate(AboutPage.MakeURI());
        }

        private void OnSlideshowAdded(object sender, SlideshowEventArgs e)
        {
            SlideshowViewModels.Add(new SlideshowViewModel(e.Slideshow));
            // HasSlideshows has no setter and is computed from the count, so its change notice
            // must be raised by hand after each add and remove.
            OnPropertyChanged("HasSlideshows");
        }

        private void OnSlideshowRemoved(object sender, SlideshowEventArgs e)
        {
            // First throws InvalidOperationException when no view model wraps the removed
            // Slideshow. So every remove event must follow an add event that this instance
            // received.
            SlideshowViewModels.Remove(SlideshowViewModels.First(x => x.Slideshow == e.Slideshow));
            OnPropertyChanged("HasSlideshows");
        }
    }
}
