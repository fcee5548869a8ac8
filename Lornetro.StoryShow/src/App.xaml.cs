/*
 * Builds the app's services and navigation frame at startup and passes phone lifecycle events on
 * to the current page's view model. The constructor runs Initialize, which registers the slideshow
 * and configuration services and one MainViewModel with the shared locator. It then creates the
 * frame and loads configuration. The frame is created and wired there but becomes the visible root
 * only in OnRootFrameNavigated. Activation and deactivation reach the page's view model only when
 * it is a NavigableViewModel.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

using Lornetro.Services;
using Lornetro.Core;
using Lornetro.StoryShow.Services;
using Lornetro.StoryShow.ViewModels;

namespace Lornetro.StoryShow
{
    public partial class App : Application
    {
        public static Lornetro.Services.IServiceProvider ServiceProvider { get; private set; }

        /// <summary>
        /// The unhandled-exception handler is attached before initialization, so failures during
        /// startup also reach it.
        /// </summary>
        public App()
        {
            UnhandledException += OnUnhandledException;

            InitializeComponent();
            Initialize();

            // Turning off idle detection keeps the phone from locking and deactivating the app
            // during a debug session.
            if (Debugger.IsAttached)
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
        }

        private void Initialize()
        {
            // Guards against running the setup a second time.
            if (initialized) return;

            // The provider is stored before anything is registered, so other code reaching it
            // through ServiceProvider sees the same registrations.
            ServiceProvider = (Lornetro.Services.IServiceProvider)ServiceLocator.Current;
            ServiceProvider.RegisterType<ISlideshowService>(new SlideshowService());
            ServiceProvider.RegisterType<IConfigurationService>(new ConfigurationService());

            var viewModel = new MainViewModel();
            // The same instance becomes the frame's DataContext below, so pages that inherit it
            // and code that looks it up share one view model.
            ServiceProvider.RegisterType<MainViewModel>(viewModel);

            // The frame is not shown yet; RootVisual is assigned after the first navigation.
            RootFrame = new TransitionFrame();
            RootFrame.DataContext = viewModel;
            RootFrame.Navigated += OnRootFrameNavigated;
            RootFrame.NavigationFailed += OnRootFrameNavigationFailed;

            var service = ServiceLocator.Current.GetConfigurationService();
            // Configuration is loaded after the services are registered and the frame is wired.
            service.Load();

            // This is set only after every step has finished, so a step that throws leaves the
            // flag false.
            initialized = true;
        }

        public PhoneApplicationFrame RootFrame { get; private set; }

        private void OnLaunching(object sender, LaunchingEventArgs e)
        {
        }

        /// <summary>
        /// After tombstoning the frame has no page yet, so notification waits until the frame has
        /// loaded.
        /// </summary>
        private void OnActivated(object sender, ActivatedEventArgs e)
        {
            if (RootFrame.Content == null)
            {
                RootFrame.Loaded += OnRootFrameLoaded;
            }
            else
            {
                HandleActivated();
            }
        }

        private void HandleActivated()
        {
            var page = RootFrame.Content as PhoneApplicationPage;

            // Pages without a NavigableViewModel get no activation call.
            if (page.DataContext is NavigableViewModel)
            {
                var viewModel = page.DataContext as NavigableViewModel;
                viewModel.OnActivated();
            }
        }

        private void OnRootFrameLoaded(object sender, RoutedEventArgs e)
        {
            HandleActivated();
        }

        private void OnDeactivated(object sender, DeactivatedEventArgs e)
        {
            var page = RootFrame.Content as PhoneApplicationPage;

            if (page.DataContext is NavigableViewModel)
            {
                var viewModel = page.DataContext as NavigableViewModel;
                viewModel.OnDeactivated();
            }
        }

        private void OnClosing(object sender, ClosingEventArgs e)
        {
        }

        /// <summary>
        /// Handled is not set here, so after breaking into the debugger the exception still takes
        /// its default course.
        /// </summary>
        private void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// The frame becomes the root visual only after the first navigation, and then the handler
        /// detaches.
        /// </summary>
        private void OnRootFrameNavigated(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            RootFrame.Navigated -= OnRootFrameNavigated;
        }

        private void OnRootFrameNavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        bool initialized;
    }
}
