// Stand-in for the phone's System.Windows.Data: bindings are read on demand from the element's
// DataContext along their path, through the converter; UpdateSource writes a two-way binding's
// local value back. Not the phone's code; a plain replacement so the app runs off the phone.
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public enum BindingMode
    {
        OneWay,
        OneTime,
        TwoWay
    }

    public class Binding
    {
        public Binding() { }

        public Binding(string path)
        {
            Path = new PropertyPath(path);
        }

        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
    }

    public class BindingExpression
    {
        readonly DependencyObject target;
        readonly DependencyProperty property;

        internal BindingExpression(DependencyObject target, DependencyProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            ParentBinding = binding;
        }

        public Binding ParentBinding { get; private set; }

        string[] Steps
        {
            get
            {
                var path = ParentBinding.Path == null ? "" : ParentBinding.Path.Path;
                return path.Length == 0 ? new string[0] : path.Split('.');
            }
        }

        /// <summary>
        /// Each step is looked up as a plain public property name. An indexer or attached-property
        /// step such as [0] finds no property and gives null, whereas Silverlight paths accept
        /// both.
        /// </summary>
        static object Walk(object source, string[] steps, int count)
        {
            for (int i = 0; i < count && source != null; i++)
            {
                var info = source.GetType().GetProperty(steps[i]);
                source = info == null ? null : info.GetValue(source);
            }
            return source;
        }

        /// <summary>
        /// Read from the source at each GetValue, with no caching, so changes show without
        /// INotifyPropertyChanged. Silverlight instead refreshes a binding only on change
        /// notifications.
        /// </summary>
        internal object Value
        {
            get
            {
                var steps = Steps;
                var value = Walk(target.BindingSource(property), steps, steps.Length);
                if (ParentBinding.Converter != null)
                    value = ParentBinding.Converter.Convert(value, property.PropertyType, ParentBinding.ConverterParameter, CultureInfo.CurrentCulture);
                return value == null ? property.DefaultValue : XamlLoader.ConvertTo(value, property.PropertyType);
            }
        }

        public void UpdateSource()
        {
            var steps = Steps;
            object value;
            if (ParentBinding.Mode != BindingMode.TwoWay || steps.Length == 0 || !target.TakeLocalValue(property, out value))
                return;
            var owner = Walk(target.BindingSource(property), steps, steps.Length - 1);
            var info = owner == null ? null : owner.GetType().GetProperty(steps[steps.Length - 1]);
            if (info == null)
                return;
            if (ParentBinding.Converter != null)
                value = ParentBinding.Converter.ConvertBack(value, info.PropertyType, ParentBinding.ConverterParameter, CultureInfo.CurrentCulture);
            info.SetValue(owner, XamlLoader.ConvertTo(value, info.PropertyType));
        }
    }
}

namespace System.Windows
{
    public class PropertyPath
    {
        public PropertyPath(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
