/*
 * Page for app settings. The constructor loads the XAML and sets a new SettingsViewModel as its
 * binding context, and MakeURI returns the page's relative navigation URI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Lornetro.StoryShow.ViewModels;

namespace Lornetro.StoryShow.Views
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        public SettingsPage()
        {
            InitializeComponent();

            DataContext = new SettingsViewModel();
        }

        public static Uri MakeURI()
        {
            return new Uri("/Views/SettingsPage.xaml", UriKind.Relative);
        }
    }
}
