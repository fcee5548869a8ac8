// Stand-in for the phone's System.Windows property system: dependency properties with default
// values and changed callbacks, local values, bindings read on demand and DataContext inherited
// through the parent. Not the phone's code; a plain replacement so the app runs off the phone.
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }

        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback) : this(null, propertyChangedCallback) { }

        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; private set; }

        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyProperty
    {
        internal string Name;
        internal Type PropertyType;
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { Name = name, PropertyType = propertyType, Metadata = typeMetadata };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }

        internal object DefaultValue
        {
            get
            {
                var value = Metadata == null ? null : Metadata.DefaultValue;
                return value == null && PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : value;
            }
        }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DependencyProperty Property { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        internal readonly Dictionary<DependencyProperty, BindingExpression> Bindings = new Dictionary<DependencyProperty, BindingExpression>();

        public Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (values.TryGetValue(dp, out value))
                return value;
            BindingExpression expression;
            if (Bindings.TryGetValue(dp, out expression))
                return expression.Value;
            return GetInheritedValue(dp);
        }

        /// <summary>
        /// Accepts any value without checking it against the property's type, where Silverlight
        /// throws. A local value set over a one-way binding shadows the binding and leaves it in
        /// Bindings, where Silverlight removes the binding.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            var oldValue = GetValue(dp);
            values[dp] = value;
            BindingExpression expression;
            // A two-way binding writes the new value back at once, except where the element
            // waits for an explicit UpdateSource (TextBox.Text).
            if (Bindings.TryGetValue(dp, out expression) && WritesBack(dp))
                expression.UpdateSource();
            var newValue = GetValue(dp);
            if (!Equals(oldValue, newValue))
                OnPropertyChanged(new DependencyPropertyChangedEventArgs(dp, oldValue, newValue));
        }

        internal bool TakeLocalValue(DependencyProperty dp, out object value)
        {
            return values.Remove(dp, out value);
        }

        internal BindingExpression Bind(DependencyProperty dp, Binding binding)
        {
            var expression = new BindingExpression(this, dp, binding);
            Bindings[dp] = expression;
            return expression;
        }

        internal virtual object GetInheritedValue(DependencyProperty dp)
        {
            return dp.DefaultValue;
        }

        internal virtual object BindingSource(DependencyProperty dp)
        {
            return null;
        }

        internal virtual bool WritesBack(DependencyProperty dp)
        {
            return true;
        }

        internal virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Metadata != null && e.Property.Metadata.PropertyChangedCallback != null)
                e.Property.Metadata.PropertyChangedCallback(this, e);
        }
    }
}
