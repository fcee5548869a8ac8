/*
 * Page that shows application information. The constructor sets an AboutViewModel as its binding
 * context, and MakeURI gives the relative URI used to navigate to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Lornetro.StoryShow.ViewModels;

namespace Lornetro.StoryShow.Views
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent();

            DataContext = new AboutViewModel();
        }

        public static Uri MakeURI()
        {
            return new Uri("/Views/AboutPage.xaml", UriKind.Relative);
        }
    }
}
