/*
 * Plays one slideshow full-screen. The SlideshowId query value picks the show, and two image
 * elements then loop through its photos. DurationStoryboard times each photo. When it completes,
 * the end image moves to the start image, the index advances and both storyboards restart. An
 * optional transition storyboard, found by name in the page resources, animates each change. Its
 * opacity mask comes from the TransitionAttribute on the mode. Play, Pause and Stop track
 * PlayState, switch idle detection and drive both storyboards, and gestures and app bar commands
 * call into them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Lornetro.Controls;
using Lornetro.Core;
using Lornetro.Services;
using Lornetro.StoryShow.Models;
using Lornetro.StoryShow.Services;

namespace Lornetro.StoryShow.Views
{
	public partial class SlideshowPage : PhoneApplicationPage
	{
		const Double TransitionDuration = 1;

		enum ApplicationBarButtons
		{
			PlayPause = 0
		}

		enum ApplicationBarMenuItems
		{
			Home = 0
		}

		/// <summary>
		/// Index into Slideshow.Photos of the photo shown in EndImage.
		/// </summary>
		int photoIndex = 0;

		Storyboard transitionStoryboard;

		public SlideshowPage()
		{
			InitializeComponent();
			DataContext = this;

			PlayPauseCommand = new DelegateCommand(OnPlayPause);
			HomeCommand = new DelegateCommand(OnHome);
		}

		/// <summary>
		/// Builds the relative URI whose SlideshowId value OnNavigatedTo parses. The Guid is
		/// written in its default hyphenated form, which Guid.Parse accepts.
		/// </summary>
		public static Uri MakeURI(Guid slideshowId)
		{
			return new Uri("/Views/SlideshowPage.xaml?SlideshowId=" + slideshowId, UriKind.Relative);
		}

		public Slideshow Slideshow { get; private set; }
		/// <summary>
		/// Needs Slideshow to be set. A Duration of 5.0 gives a five-second storyboard.
		/// </summary>
		public Duration Duration
		{
			get
			{
				return new Duration(TimeSpan.FromSeconds(Slideshow.Duration));
			}
		}
		public PlayState PlayState { get; private set; }

		public DelegateCommand PlayPauseCommand { get; private set; }
		public DelegateCommand HomeCommand { get; private set; }


		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
			base.OnNavigatedTo(e);

			var slideshowService = ServiceLocator.Current.GetInstance<ISlideshowService>();
			if (NavigationContext.QueryString.ContainsKey("SlideshowId"))
			{
				var id = NavigationContext.QueryString["SlideshowId"];
				// A badly formed id throws; an unknown id gives a null show.
				Slideshow = slideshowService.GetSlideshow(Guid.Parse(id));
			}
			else
				throw new InvalidOperationException("SlideshowId is missing from the query string.");

			// An unknown or empty show leaves the page idle with no storyboards started, avoiding
			// modulo by zero.
			if (Slideshow == null || Slideshow.Photos.Count == 0)
			{
				return;
			}

			// The commands are bound only for a show with photos, so they never act on a null or
			// empty show.
			ApplicationBar.BindButtonCommand((int)ApplicationBarButtons.PlayPause, PlayPauseCommand);
			ApplicationBar.BindMenuItemCommand((int)ApplicationBarMenuItems.Home, HomeCommand);
			UpdateHomeIcon();

			StartSlideshow();
		}

		/// <summary>
		/// Leaving the page stops the show; returning to it starts the show again.
		/// </summary>
		protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
		{
			base.OnNavigatedFrom(e);

			Stop();

			if (transitionStoryboard != null)
				transitionStoryboard.Completed -= OnTransitionCompleted;
		}

		void StartSlideshow()
		{
			// The storyboard is found by naming convention: a mode named X needs a resource keyed
			// XTransition. Without one, transitionStoryboard stays null unless set earlier, and
			// photos change without animation.
			var transitionName = Slideshow.TransitionMode.ToString() + "Transition";

			if (Resources.Contains(transitionName))
			{
				transitionStoryboard = Resources[transitionName] as Storyboard;
				// Each visit adds the Completed handler, and leaving the page removes it.
				transitionStoryboard.Completed += OnTransitionCompleted;
			}

			Brush maskBrush = null;
			// GetField takes the enum value's name, so the attribute is read from that enum
			// member's declaration. A member without it gets no mask.
			var fieldInfo = typeof(TransitionMode).GetField(Slideshow.TransitionMode.ToString(), BindingFlags.Static | BindingFlags.Public);
			var attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(TransitionAttribute)) as TransitionAttribute;

			if (attribute != null)
			{
				if (attribute.TransitionStyle == TransitionStyle.Linear)
					maskBrush = Resources["LinearOpacityMask"] as Brush;
				else if (attribute.TransitionStyle == TransitionStyle.Radial)
					maskBrush = Resources["RadialOpacityMask"] as Brush;
			}

			// A null brush clears any earlier mask, so styles other than Linear and Radial show
			// EndGrid unmasked.
			EndGrid.OpacityMask = maskBrush;

			// The first photo appears over a blank start image. The first swap moves it into
			// StartImage and loads photo 1; with one photo, the index wraps back to 0.
			StartImage.Source = null;
			photoIndex = 0;

			EndImage.Source = GetEndImage();

			StartPhoto();
			StartTransition();
			Play();
		}

		#region Start/Stop

		void Play()
		{
			if (PlayState != PlayState.Playing)
			{
				// Idle detection is off only while playing, so the screen stays on. Pause and Stop
				// turn it back on.
				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;

				ApplicationBar.IsVisible = false;

				PlayState = PlayState.Playing;
				UpdatePlayPauseIcon();

				DurationStoryboard.Resume();

				if (transitionStoryboard != null)
					transitionStoryboard.Resume();
			}

		}

		void Pause()
		{
			if (PlayState != PlayState.Paused)
			{
				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;

				PlayState = PlayState.Paused;
				UpdatePlayPauseIcon();

				DurationStoryboard.Pause();

				if (transitionStoryboard != null)
					transitionStoryboard.Pause();
			}
		}

		void Stop()
		{
			if (PlayState != PlayState.Stopped)
			{
				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;

				PlayState = PlayState.Stopped;
				UpdatePlayPauseIcon();

				// Stop resets the storyboards rather than holding their position. StartSlideshow
				// begins them again from the first photo.
				DurationStoryboard.Stop();

				if (transitionStoryboard != null)
					transitionStoryboard.Stop();
			}
		}
		#endregion


		#region Image Handling

		void MoveToEndImage()
		{
			// With 3 photos, index 2 becomes (2 + 1) % 3 = 0. The count must be non-zero, which
			// OnNavigatedTo checks before starting.
			photoIndex = (photoIndex + 1) % Slideshow.Photos.Count;
		}

		ImageSource GetEndImage()
		{
			return Slideshow.Photos[photoIndex].Image;
		}

		void SwapImages()
		{
			// The outgoing end image becomes the start image before the index moves. The
			// transition therefore runs from the photo just shown to the next one.
			StartImage.Source = EndImage.Source;
			MoveToEndImage();

			EndImage.Source = GetEndImage();
		}

		void StartPhoto()
		{
			// The duration is read again for every photo, so a changed Slideshow.Duration applies
			// from the next photo.
			DurationStoryboard.Duration = Duration;
			DurationStoryboard.Begin();
		}

		void StartTransition()
		{
			if (transitionStoryboard != null)
				transitionStoryboard.Begin();
		}

		void TransitionToEndImage()
		{
			SwapImages();
			StartPhoto();
			StartTransition();
		}
		#endregion
		void UpdatePlayPauseIcon()
		{
			var button = ApplicationBar.GetButton((int)ApplicationBarButtons.PlayPause);

			if (PlayState == PlayState.Playing)
			{
				button.Text = "pause";
				button.IconUri = new Uri("/Icons/appbar.transport.pause.rest.png", UriKind.Relative);
			}
			else
			{
				button.Text = "play";
				button.IconUri = new Uri("/Icons/appbar.transport.play.rest.png", UriKind.Relative);
			}
		}

		void UpdateHomeIcon()
		{
			var menuItem = ApplicationBar.GetMenuItem((int)ApplicationBarMenuItems.Home);

			// When there is a back entry, the Home item is removed. It stays only when the page
			// has nothing to go back to.
			if (NavigationService.CanGoBack)
				ApplicationBar.MenuItems.Remove(menuItem);
		}

		void OnPlayPause()
		{
			// Any state other than Playing, including Stopped, starts playback.
			if (PlayState == PlayState.Playing)
				Pause();
			else
				Play();

			UpdatePlayPauseIcon();
		}

		void OnHome()
		{
			Lornetro.Services.NavigationService.Navigate(MainPage.MakeURI());
		}

		void OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
		{
			// Toggles the app bar that Play hides. PlayState does not change.
			ApplicationBar.IsVisible = !ApplicationBar.IsVisible;
		}

		void OnDoubleTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
		{
			// Stop comes first, so idle detection is on again before leaving. The Stop in
			// OnNavigatedFrom then finds the state already Stopped and does nothing.
			Stop();
			NavigationService.GoBack();
		}

		void OnFlick(object sender, FlickGestureEventArgs e)
		{
			// An idle page, of an unknown or empty show, has no photo to skip to.
			if (Slideshow == null || Slideshow.Photos.Count == 0)
				return;

			// A flick resumes a paused show and skips straight to the next photo, restarting its
			// display timer.
			Play();
			TransitionToEndImage();
		}

		void OnDurationCompleted(object sender, EventArgs e)
		{
			// Each finished display interval advances to the next photo; this drives the loop.
			TransitionToEndImage();
		}

		void OnTransitionCompleted(object sender, EventArgs e)
		{
		}
	}
}
