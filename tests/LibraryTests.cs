using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Navigation;
using Lornetro.Behaviors;
using Lornetro.Controls;
using Lornetro.Converters;
using Lornetro.Core;
using Lornetro.Services;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

namespace Tests
{
    /// <summary>Lornetro's public calls, through its own code on the stand-in's elements.</summary>
    public class LibraryTests
    {
        enum Color
        {
            Red,
            /// <summary>
            /// Only Green has a description, so ShowDescription can be seen to fall back to the
            /// plain name for Red.
            /// </summary>
            [Description("Light green")]
            Green
        }

        class Item : ObservableObject
        {
            string name;

            public string Name
            {
                get { return name; }
                // SetValue gets the field by reference so it can compare the old value with the
                // new one before storing it and raising PropertyChanged.
                set { SetValue("Name", ref name, value); }
            }
        }

        /// <summary>
        /// Adds nothing; it gives PageBehaviors.SetNavigator a NavigableViewModel instance to fill
        /// in.
        /// </summary>
        class Navigator : NavigableViewModel
        {
        }

        class Recorder : IValueConverter
        {
            public string Mark;

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Appends the lower-case mark going forward and the upper-case mark going back, so
                // the result spells the order the converters ran in.
                return value + Mark;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value + Mark.ToUpperInvariant();
            }
        }

        class Converter : Lornetro.Core.TypeConverter
        {
            /// <summary>
            /// Calls GetConvertFromException from outside the converter, so the test can read the
            /// exception it builds.
            /// </summary>
            public Exception Fail(object value)
            {
                return GetConvertFromException(value);
            }
        }

        public LibraryTests()
        {
            // The test's thread is the phone's UI thread.
            Deployment.Current.Dispatcher.Run(TimeSpan.Zero);
        }

        [Fact]
        public void ServiceProviderFindsATypeRegisteredOnce()
        {
            var provider = new ServiceProvider();
            provider.RegisterType<string>("x");
            Assert.Equal("x", provider.GetInstance<string>());
            Assert.Null(provider.GetInstance(typeof(Uri)));
            // An unregistered type gives null from GetInstance, and from GetAllInstances a
            // one-item sequence holding that null rather than an empty one.
            Assert.Equal(new object[] { null }, provider.GetAllInstances(typeof(Uri)));
            // Registering string a second time throws, so each type has at most one registration.
            Assert.Throws<ArgumentException>(() => provider.RegisterType(typeof(string), "y"));
            Assert.IsAssignableFrom<Lornetro.Services.IServiceProvider>(ServiceLocator.Current);
        }

        [Fact]
        public void DelegateCommandOfTTakesTypedAndObjectCalls()
        {
            var seen = new List<int>();
            var command = new DelegateCommand<int>(seen.Add, i => i > 0);
            Assert.True(command.CanExecute(1));
            Assert.False(command.CanExecute((object)0));
            // A null parameter counts as executable, though 0 would fail i > 0.
            Assert.True(command.CanExecute((object)null));
            // An untyped Execute unboxes its argument to int and reaches the same action as the
            // typed call.
            command.Execute((object)5);
            command.Execute(6);
            Assert.Equal(new[] { 5, 6 }, seen);
            Assert.Throws<ArgumentNullException>(() => new DelegateCommand<int>(null));
        }

        [Fact]
        public void ApplicationBarItemsFollowTheirCommands()
        {
            var bar = new ApplicationBar();
            var button = new ApplicationBarIconButton();
            var menuItem = new ApplicationBarMenuItem();
            bar.Buttons.Add(button);
            bar.MenuItems.Add(menuItem);
            var can = false;
            var runs = 0;
            var command = new DelegateCommand(() => runs++, () => can);

            bar.BindButtonCommand(0, command);
            bar.BindMenuItemCommand(0, command);
            // Binding sets IsEnabled from CanExecute at once, and RaiseCanExecuteChanged updates
            // both items when it changes.
            Assert.False(button.IsEnabled);
            can = true;
            command.RaiseCanExecuteChanged();
            Assert.True(button.IsEnabled && menuItem.IsEnabled);

            // The button is bound a second time, yet one button click and one menu click give
            // exactly 2 runs, so rebinding does not add a second handler.
            bar.BindButtonCommand(0, command);
            button.RaiseClick();
            menuItem.RaiseClick();
            Assert.Equal(2, runs);
            // Index 1 is past the single button and single menu item, and gives null rather than
            // throwing.
            Assert.Null(bar.GetButton(1));
            Assert.Null(bar.GetMenuItem(1));
        }

        [Fact]
        public void SetValueRaisesOnlyOnAChange()
        {
            var item = new Item();
            var raised = new List<string>();
            item.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            item.Name = "a";
            item.Name = "a";
            item.Name = "b";
            // Setting "a" twice raises once, because the second set changes nothing.
            Assert.Equal(new[] { "Name", "Name" }, raised);
        }

        [Fact]
        public void EnumHelperReadsAnEnumsValuesAndNames()
        {
            Assert.Equal(new[] { Color.Red, Color.Green }, EnumHelper.GetValues<Color>());
            Assert.Equal(Color.Green, EnumHelper.GetValue<Color>("Green"));
            Assert.Equal(new[] { "Red", "Green" }, EnumHelper.GetNames<Color>());
            // A type that is not an enum throws ArgumentException.
            Assert.Throws<ArgumentException>(() => EnumHelper.GetValues(typeof(string)));
        }

        [Fact]
        public void EnumListProviderListsValuesDescriptionsAndANullableEnum()
        {
            Assert.Equal(new[] { Color.Red, Color.Green }, new EnumListProvider<Color>());
            Assert.Equal(new object[] { "Red", "Light green" }, ((IEnumerable)new EnumListProvider<Color> { ShowDescription = true }).Cast<object>());
            // For a nullable enum, the list starts with null, then the values or their
            // descriptions in declared order.
            Assert.Equal(new object[] { null, "Red", "Light green" }, ((IEnumerable)new EnumListProvider<Color?> { ShowDescription = true }).Cast<object>());
            Assert.Equal(new Color?[] { null, Color.Red, Color.Green }, new EnumListProvider<Color?>());
            // Setting EnumType to a type that is not an enum throws.
            Assert.Throws<ArgumentException>(() => new EnumListProvider<Color> { EnumType = typeof(string) });
        }

        [Fact]
        public void BooleanToVisibilityConverterMapsBoolsBothWays()
        {
            var converter = new BooleanToVisibilityConverter();
            Assert.Equal(Visibility.Visible, converter.Convert(true, null, null, null));
            Assert.Equal(Visibility.Collapsed, converter.Convert((bool?)null, null, null, null));
            // Only a real true gives Visible: a null bool? and the string "true" both give
            // Collapsed.
            Assert.Equal(Visibility.Collapsed, converter.Convert("true", null, null, null));
            Assert.Equal(false, converter.ConvertBack(Visibility.Collapsed, null, null, null));
            converter.Invert = true;
            Assert.Equal(Visibility.Collapsed, converter.Convert(true, null, null, null));
            // Invert flips both directions, so Collapsed converts back to true.
            Assert.Equal(true, converter.ConvertBack(Visibility.Collapsed, null, null, null));
            Assert.Equal(false, converter.ConvertBack(Visibility.Visible, null, null, null));
        }

        [Fact]
        public void IsNullOrEmptyToVisibilityConverterShowsEmptyText()
        {
            var converter = new IsNullOrEmptyToVisibilityConverter();
            // Empty text is Visible, so the converter shows the element that stands for missing
            // text.
            Assert.Equal(Visibility.Visible, converter.Convert("", null, null, null));
            Assert.Equal(Visibility.Collapsed, converter.Convert("a", null, null, null));
            converter.Invert = true;
            Assert.Equal(Visibility.Collapsed, converter.Convert(null, null, null, null));
            // Converting back is not supported, since the text cannot be rebuilt from a
            // visibility.
            Assert.Throws<NotSupportedException>(() => converter.ConvertBack(Visibility.Visible, null, null, null));
        }

        [Fact]
        public void ComposingConverterRunsForwardInOrderAndBackInReverse()
        {
            var converter = new ComposingConverter();
            converter.Converters.Add(new Recorder { Mark = "a" });
            converter.Converters.Add(new Recorder { Mark = "b" });
            // Forward: x, then xa, then xab. Back: x, then xB, then xBA, so the converters run in
            // reverse.
            Assert.Equal("xab", converter.Convert("x", null, null, null));
            Assert.Equal("xBA", converter.ConvertBack("x", null, null, null));
        }

        [Fact]
        public void AutoFocusFocusesTheControlWhenItIsLoaded()
        {
            var unset = new TextBox();
            var focused = new TextBox();
            ControlBehaviors.SetAutoFocus(unset, true);
            // Setting AutoFocus to false after true leaves the box unfocused.
            ControlBehaviors.SetAutoFocus(unset, false);
            ControlBehaviors.SetAutoFocus(focused, true);
            var panel = new StackPanel();
            panel.Children.Add(focused);
            panel.Children.Add(unset);
            panel.RaiseLoaded();
            // After the panel's Loaded is raised, the box still set to true holds the focus.
            Assert.Same(focused, FocusManager.GetFocusedElement());
        }

        [Fact]
        public void TextBoxBehaviorsSelectAllOnFocusAndUpdateTheSourceAsTyped()
        {
            var box = new TextBox { Text = "abc" };
            TextBoxBehaviors.SetSelectAllOnFocus(box, true);
            box.Focus();
            // Focusing the box selects all three characters of "abc".
            Assert.Equal(3, box.SelectionLength);

            var item = new Item();
            box.DataContext = item;
            box.SetBinding(TextBox.TextProperty, new Binding("Name") { Mode = BindingMode.TwoWay });
            box.Text = "a";
            // Before the trigger is set, a typed change does not reach the source.
            Assert.Null(item.Name);
            TextBoxBehaviors.SetTextChangedUpdateSourceTrigger(box, true);
            box.Text = "ab";
            // Once the trigger is on, each text change updates the bound Name at once.
            Assert.Equal("ab", item.Name);
        }

        [Fact]
        public void NavigatorGetsThePagesNavigationServiceOnLoaded()
        {
            var frame = new PhoneApplicationFrame();
            var page = new PhoneApplicationPage();
            var navigator = new Navigator();
            PageBehaviors.SetNavigator(page, navigator);
            frame.Show(page, NavigationMode.New);
            Assert.NotNull(navigator.NavigationService);
            // The navigator is given the page's own NavigationService once the frame shows the
            // page.
            Assert.Same(page.NavigationService, navigator.NavigationService);
        }

        [Fact]
        public void VisualTreeHelpersWalkUpAndDown()
        {
            var grid = new Grid();
            var panel = new StackPanel();
            var text = new TextBlock();
            grid.Children.Add(panel);
            panel.Children.Add(text);
            Assert.Same(grid, text.FindVisualParent<Grid>());
            Assert.Same(text, grid.FindVisualChild<TextBlock>());
            Assert.Null(grid.FindVisualChild<Image>());
            // Ancestors run from the nearest parent outward: panel, then grid.
            Assert.Equal(new FrameworkElement[] { panel, grid }, text.GetVisualAncestors());
        }

        [Fact]
        public void FindResourceLooksInTheAppThenTheRootThenItsNames()
        {
            var app = new Application();
            app.Resources["a"] = 1;
            var root = new Grid();
            root.Resources["a"] = 2;
            root.Resources["b"] = 3;
            var named = new TextBlock { Name = "c" };
            root.Children.Add(named);
            app.RootVisual = root;
            // "a" is in both the app and the root, and the app's 1 wins; "b" is found only in the
            // root.
            Assert.Equal(1, ResourceHelper.FindResource("a"));
            Assert.Equal(3, ResourceHelper.FindResource("b"));
            // "c" is no resource key, so the lookup falls through to the element with that name
            // under the root.
            Assert.Same(named, ResourceHelper.FindResource<TextBlock>("c"));
            Assert.Null(ResourceHelper.FindResource("d"));
        }

        [Fact]
        public void StreamToBitmapImageReadsTheWholeStream()
        {
            var bytes = new byte[] { 1, 2, 3 };
            var stream = new MemoryStream(bytes);
            stream.Position = 3;
            // The stream's position is at its end, yet all three bytes are read, so reading starts
            // from the beginning.
            Assert.Equal(bytes, ImageHelper.StreamToBitmapImage(stream).Bytes);
        }

        [Fact]
        public void UnPinByIdRemovesTheTileWhoseUriHoldsIt()
        {
            // A new temporary folder for each run, so tiles from earlier runs cannot affect the
            // checks.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("phone").FullName);
            var first = new Uri("/Page.xaml?Id=first", UriKind.Relative);
            var second = new Uri("/Page.xaml?Id=second", UriKind.Relative);
            TileService.Pin(first, new StandardTileData());
            TileService.Pin(second, new StandardTileData());
            // UnPin with a plain string removes the tile whose address holds that id, and leaves
            // "first" pinned.
            TileService.UnPin("second");
            Assert.True(TileService.IsPinned(first));
            Assert.False(TileService.IsPinned(second));
            // Unpins the remaining tile so the test leaves none behind.
            TileService.UnPin(first);
        }

        [Fact]
        public void ConvertFromExceptionTellsTheConverterAndTheType()
        {
            var e = Assert.Throws<NotSupportedException>(() => new Converter().Fail(null));
            // The message names the converter's class and shows a null value as "(null)".
            Assert.Equal("The conversion from type 'Converter' to type '(null)' is not supported.", e.Message);
        }

        [Fact]
        public void GetAttributeReadsAnAssemblyAttribute()
        {
            Assert.Equal("Lornetro", typeof(ServiceProvider).Assembly.GetAttribute<AssemblyProductAttribute>().Product);
            // An attribute the assembly does not carry gives null instead of throwing.
            Assert.Null(typeof(ServiceProvider).Assembly.GetAttribute<AssemblyTrademarkAttribute>());
        }
    }
}
