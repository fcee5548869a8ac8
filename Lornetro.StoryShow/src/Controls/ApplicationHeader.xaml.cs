/*
 * User control whose code only loads its XAML-defined content when it is constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Lornetro.StoryShow.Controls
{
    public partial class ApplicationHeader : UserControl
    {
        public ApplicationHeader()
        {
            InitializeComponent();
        }
    }
}
