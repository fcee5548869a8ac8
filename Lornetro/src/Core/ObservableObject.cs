using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Lornetro.Core
{
    /// <summary>
    /// Provides a base implementation of the INotifyPropertyChanged
    /// interface.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Base class")]
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Verifies that the specified property name is valid for the current object instance.
        /// This method does nothing in a RELEASE build.
        /// </summary>
        /// <param name="propertyName">Name of the property to check.</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Arguments are validated.")]
        public void VerifyPropertyName(string propertyName)
        {
            // A null or empty name is accepted, since it conventionally means all properties
            // changed.
            if (String.IsNullOrEmpty(propertyName))
            {
                return;
            }

            // Only public properties are found, so a private or misspelt name throws in DEBUG
            // builds.
            if (GetType().GetProperty(propertyName) == null)
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that was changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This method should be called by the setters of all properties that can
        /// be changed.  If the provided "value" argument is different from the property's
        /// current value, the value will be set to the new value and the PropertyChanged event
        /// will be raised.  If the provided value is equal to the property's current value,
        /// the value will NOT be set and the event will NOT be raised.
        /// </summary>
        /// <typeparam name="T">The property's data type.</typeparam>
        /// <param name="propertyName">
        /// The name of the property whose value is to be set.
        /// </param>
        /// <param name="propertyField">
        /// The reference to the field containing the current property value.
        /// </param>
        /// <param name="newValue">The new value of the property.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "2", Justification = "DEBUG-only exception")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Derived class should check these arguments")]
        protected void SetValue<T>(string propertyName, ref T propertyField, T newValue)
        {
            if (String.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("propertyName");
            }

            // A null current value always raises the event, even when the new value is also null.
            // Equals is used rather than reference comparison, so value types and strings compare
            // by content.
            if (propertyField == null || !propertyField.Equals(newValue))
            {
                propertyField = newValue;
                // The field is assigned before the event, so handlers reading the property see the
                // new value.
                OnPropertyChanged(propertyName);
            }
        }
    }
}
