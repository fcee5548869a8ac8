/*
 * Base view model for pages in navigation: PageBehaviors assigns it the page's NavigationService
 * on load, it holds a NavigationContext, and it offers empty virtual navigation and activation
 * hooks for derived view models to override.
 */
using Lornetro.Behaviors;
using System.Runtime.Serialization;
using System.Windows.Navigation;

namespace Lornetro.Core
{
    public abstract class NavigableViewModel : ViewModelBase, INavigable
    {
        public NavigableViewModel()
        {
        }

        /// <summary>
        /// IgnoreDataMember keeps these runtime objects out of data-contract serialization of the
        /// view model.
        /// </summary>
        [IgnoreDataMember]
        public NavigationService NavigationService { get; set; }
        [IgnoreDataMember]
        public NavigationContext NavigationContext { get; set; }

        #region INavigable Members

        public virtual void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public virtual void OnNavigatingFrom(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }

        public virtual void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public virtual void OnActivated()
        {
        }

        public virtual void OnDeactivated()
        {
        }

        #endregion
    }
}
