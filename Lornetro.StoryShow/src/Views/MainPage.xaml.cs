/*
 * Code-behind for the home page. Once the page has loaded, it binds the application bar's Add
 * button and About menu item to MainViewModel commands. It also forwards navigation events to the
 * view model and, on a tap, runs the selected slideshow's edit command. OnLoaded and OnNavigatedTo
 * use ViewModel directly. Only OnNavigatedFrom fetches a MainViewModel from the service locator
 * when DataContext is null.
 */
using System;
using Lornetro.Controls;
using Lornetro.Services;
using Lornetro.StoryShow.ViewModels;
using Microsoft.Phone.Controls;
using System.Windows.Resources;
using System.IO.IsolatedStorage;
using Lornetro.StoryShow.Services;
using System.Windows;

namespace Lornetro.StoryShow.Views
{
	/// <summary>
	/// The home page of the application.
	/// </summary>
	public partial class MainPage : PhoneApplicationPage
	{
		/// <summary>
		/// The values are the indexes given to the bind calls in OnLoaded: Add is button 0, and
		/// About in the next enum is menu item 0.
		/// </summary>
		private enum ApplicationBarButtons
		{
			Add
		}

		private enum ApplicationBarMenuItems
		{
			About
		}

        #region Properties

        internal MainViewModel ViewModel { get { return DataContext as MainViewModel; } }

        #endregion

        #region Construction

        public MainPage()
        {
            InitializeComponent();
			Loaded += OnLoaded;
		}

        /// <summary>
        /// Creates an absolute Uri for this page.
        /// </summary>
        /// <returns>The absolute Uri.</returns>
        public static Uri MakeURI()
        {
            return new Uri("/Views/MainPage.xaml", UriKind.Relative);
        }
        
		#endregion
        
		#region Event Handling

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			ApplicationBar.BindButtonCommand((int)ApplicationBarButtons.Add, ViewModel.AddCommand);
			ApplicationBar.BindMenuItemCommand((int)ApplicationBarMenuItems.About, ViewModel.AboutCommand);
		}
        
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            ViewModel.NavigationContext = NavigationContext;
            ViewModel.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            if (DataContext == null)
                DataContext = ServiceLocator.Current.GetInstance<MainViewModel>();
            ViewModel.NavigationContext = NavigationContext;
            ViewModel.OnNavigatedFrom(e);
        }

        #endregion

        private void OnSlideshowTap(object sender, GestureEventArgs e)
        {
            // With no selected slideshow the tap does nothing.
            if (ViewModel.SelectedSlideshowViewModel != null)
                ViewModel.SelectedSlideshowViewModel.EditCommand.Execute(null);
        }
    }
}
