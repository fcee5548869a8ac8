using System.Linq;

namespace Lornetro.Phone.Common
{
    /// <summary>
    /// Derived settings hold editable values, with Save committing them and Cancel restoring the
    /// last saved state.
    /// </summary>
    public abstract class SettingsBase
    {
        public SettingsBase()
        {
        }

        #region Methods

        /// <summary>
        /// Copies all property values from another instance of this type.
        /// </summary>
        /// <param name="settingsBase">An instance of this type.</param>
        public abstract void Copy(SettingsBase settingsBase);

        /// <summary>
        /// Saves the current values of all properties.
        /// </summary>
        public abstract void Save();

        /// <summary>
        /// Cancels all property values to their previously saved values.
        /// </summary>
        public abstract void Cancel();

        #endregion Methods
    }
}
