// Stand-in for the phone's element tree (System.Windows, System.Windows.Controls): parents,
// children, namescopes, resources, Loaded and the controls that the app's XAML names. Fonts,
// layout and drawing are not rebuilt. Not the phone's code; a plain replacement.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
        public bool Contains(object key)
        {
            return ContainsKey(key);
        }
    }

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        public Brush OpacityMask { get; set; }

        public event RoutedEventHandler GotFocus;

        internal void RaiseGotFocus()
        {
            if (GotFocus != null)
                GotFocus(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null);

        internal Dictionary<string, object> NameScope;

        public FrameworkElement()
        {
            Resources = new ResourceDictionary();
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        public string Name { get; set; }

        public DependencyObject Parent { get; internal set; }

        public ResourceDictionary Resources { get; set; }

        public event RoutedEventHandler Loaded;

        internal virtual IEnumerable<DependencyObject> VisualChildren
        {
            get { return Enumerable.Empty<DependencyObject>(); }
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null)
                Loaded(this, new RoutedEventArgs { OriginalSource = this });
            foreach (var child in VisualChildren.OfType<FrameworkElement>().ToList())
                child.RaiseLoaded();
        }

        public object FindName(string name)
        {
            // The nearest namescope above the element first, then the element's own subtree.
            for (DependencyObject d = this; d != null; d = VisualTreeHelper.GetParent(d))
            {
                var element = d as FrameworkElement;
                object found;
                if (element != null && element.NameScope != null && element.NameScope.TryGetValue(name, out found))
                    return found;
            }
            return FindInTree(this, name);
        }

        static object FindInTree(FrameworkElement element, string name)
        {
            if (element.Name == name)
                return element;
            return element.VisualChildren.OfType<FrameworkElement>().Select(child => FindInTree(child, name)).FirstOrDefault(found => found != null);
        }

        public BindingExpression SetBinding(DependencyProperty dp, Binding binding)
        {
            return Bind(dp, binding);
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            BindingExpression expression;
            return Bindings.TryGetValue(dp, out expression) ? expression : null;
        }

        internal override object GetInheritedValue(DependencyProperty dp)
        {
            if (dp == DataContextProperty && Parent != null)
                return Parent.GetValue(dp);
            return base.GetInheritedValue(dp);
        }

        internal override object BindingSource(DependencyProperty dp)
        {
            return dp == DataContextProperty ? GetInheritedValue(dp) : DataContext;
        }

        internal void Adopt(object child)
        {
            var element = child as FrameworkElement;
            if (element != null)
                element.Parent = this;
        }
    }

    public class DataTemplate : DependencyObject
    {
        internal Func<DependencyObject> Build;

        public DependencyObject LoadContent()
        {
            return Build();
        }
    }
}

namespace System.Windows.Input
{
    public static class FocusManager
    {
        static object focused;

        public static object GetFocusedElement()
        {
            return focused;
        }

        internal static void Focus(UIElement element)
        {
            focused = element;
            element.RaiseGotFocus();
        }
    }
}

namespace System.Windows.Media
{
    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            var element = reference as FrameworkElement;
            return element == null ? null : element.Parent;
        }

        public static int GetChildrenCount(DependencyObject reference)
        {
            var element = reference as FrameworkElement;
            return element == null ? 0 : element.VisualChildren.Count();
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((FrameworkElement)reference).VisualChildren.ElementAt(childIndex);
        }
    }
}

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Adopts the element without checking for an existing parent, where Silverlight throws.
        /// Replacing or removing an item leaves the element's Parent unchanged.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            owner.Adopt(item);
            base.InsertItem(index, item);
        }
    }

    public class Control : FrameworkElement
    {
        /// <summary>
        /// Always takes the focus and returns true, and the element that loses focus gets no
        /// LostFocus. Silverlight returns false for a control that cannot take focus.
        /// </summary>
        public bool Focus()
        {
            FocusManager.Focus(this);
            return true;
        }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            // Content that is not a UIElement gives no child here, so a string Content shows no
            // text. Silverlight's template presents such content as text.
            get { return Content is UIElement ? new[] { (DependencyObject)Content } : base.VisualChildren; }
        }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get { return Content != null ? new[] { (DependencyObject)Content } : base.VisualChildren; }
        }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get { return Children; }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                child = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get { return Child != null ? new[] { (DependencyObject)Child } : base.VisualChildren; }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(""));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(""));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public int SelectionStart { get; set; }

        public int SelectionLength { get; set; }

        public event TextChangedEventHandler TextChanged;

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionLength = Text.Length;
        }

        /// <summary>
        /// Text is written back only through an explicit UpdateSource. Silverlight's TextBox also
        /// writes a two-way Text binding back when it loses focus.
        /// </summary>
        internal override bool WritesBack(DependencyProperty dp)
        {
            return dp != TextProperty;
        }

        internal override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextProperty && TextChanged != null)
                TextChanged(this, new TextChangedEventArgs { OriginalSource = this });
        }
    }

    public class Image : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(Image), null);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }

    public class Button : ContentControl
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(Button), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Runs Command with a null parameter only. There is no Click event, no CommandParameter
        /// and no IsEnabled check, unlike Silverlight's Button.
        /// </summary>
        internal void OnClick()
        {
            if (Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }
    }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ItemsControl), null);

        readonly Dictionary<object, FrameworkElement> containers = new Dictionary<object, FrameworkElement>(ReferenceEqualityComparer.Instance);

        public ItemsControl()
        {
            Items = new List<object>();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public List<object> Items { get; private set; }

        public DataTemplate ItemTemplate { get; set; }

        internal IEnumerable<object> ShownItems
        {
            get { return (ItemsSource ?? Items).Cast<object>(); }
        }

        /// <summary>The element that shows an item: the item itself, or its template filled.</summary>
        internal FrameworkElement ContainerFor(object item)
        {
            FrameworkElement container;
            if (!containers.TryGetValue(item, out container))
            {
                container = item as FrameworkElement;
                if (container == null && ItemTemplate != null)
                {
                    container = (FrameworkElement)ItemTemplate.LoadContent();
                    container.DataContext = item;
                }
                if (container == null)
                    return null;
                Adopt(container);
                containers[item] = container;
            }
            return container;
        }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get { return ShownItems.Select(ContainerFor).Where(c => c != null).ToList(); }
        }
    }

    public class ListBox : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ListBox), null);

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }
}
