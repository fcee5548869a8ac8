using System.Windows.Navigation;

namespace Lornetro.Behaviors
{
    /// <summary>
    /// A view model that takes part in its page's navigation; PageBehaviors.Navigator hands it the
    /// page's NavigationService.
    /// </summary>
    public interface INavigable
    {
        NavigationService NavigationService { get; set; }

        void OnNavigatedTo(NavigationEventArgs e);
        void OnNavigatingFrom(NavigatingCancelEventArgs e);
        void OnNavigatedFrom(NavigationEventArgs e);
        void OnActivated();
        void OnDeactivated();
    }
}
