/*
 * View model for settings that runs ApplySettings after every property change notice has gone
 * through the base class.
 */
using Lornetro.Core;

namespace Lornetro.StoryShow.ViewModels
{
    public class SettingsViewModel : ViewModelBase
    {
        public SettingsViewModel()
        {
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            ApplySettings();
        }

        private void ApplySettings()
        {
        }
    }
}
