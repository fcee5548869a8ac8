// The host: it is the phone. It starts the app of App.xaml on the phone's stand-in (Launching,
// then the manifest's first page, or the uri given as a pinned tile does) and reads the user's
// touches from standard input, one a line, until the input ends or the app closes.
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

static class Phone
{
    /// <summary>
    /// Namespace of the XAML language attributes. Main reads App.xaml's x:Class attribute through
    /// it to learn which application type to create.
    /// </summary>
    static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

    /// <summary>
    /// Holds the context menu that the last 'hold' opened. Touch clears it at the start of every
    /// touch, and only 'show' and 'hold' set it again, so any other touch closes the menu.
    /// </summary>
    static ContextMenu openMenu;

    /// <summary>
    /// A cast of the frame's Content. A null Content gives null, and content that is not a Page
    /// throws. Every touch that looks at the screen goes through this property.
    /// </summary>
    static Page Page
    {
        get { return (Page)PhoneApplicationFrame.Current.Content; }
    }

    static int Main(string[] args)
    {
        var app = Assembly.Load("Lornetro.StoryShow");
        using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            store.CreateDirectory("Shared/ShellContent");

        // The root's x:Class attribute names the application type. Creating an instance is enough,
        // because the Application constructor sets Application.Current, which the lines below and
        // the catch filter use.
        var appClass = (string)XElement.Load(app.GetManifestResourceStream("App.xaml")).Attribute(X + "Class");
        Activator.CreateInstance(app.GetType(appClass));
        PhoneApplicationService.Current.OnLaunching();
        var manifest = XElement.Load(app.GetManifestResourceStream("Properties/WMAppManifest.xml"));
        // With no argument, the uri is the manifest's DefaultTask NavigationPage with a slash put
        // in front, so a page named MainPage.xaml is reached as /MainPage.xaml. An argument is
        // used as given, and it must be a relative uri.
        var first = args.Length > 0 ? args[0] : "/" + manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
        PhoneApplicationFrame.Current.Navigate(new Uri(first, UriKind.Relative));
        // Gives the dispatcher a turn with a zero span after launching and the first navigation.
        // Each touch later gets the same turn, and the 'wait' touch passes a longer span.
        Deployment.Current.Dispatcher.Run(TimeSpan.Zero);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Leading spaces are dropped before the command is split off. A false result means
                // the app has closed, and Main returns 0, as it does when input ends.
                if (!Touch(line.TrimStart()))
                    return 0;
            }
            catch (Exception e) when (Application.Current.OnUnhandledException(e))
            {
            }
            Deployment.Current.Dispatcher.Run(TimeSpan.Zero);
        }
        return 0;
    }

    /// <summary>Does one touch; false when the app has closed.</summary>
    static bool Touch(string line)
    {
        // The command is the text before the first space and rest is everything after it. So 'pick
        // Size Large' gives command 'pick' and rest 'Size Large', and a line with no space gives
        // an empty rest.
        var space = line.IndexOf(' ');
        var command = space < 0 ? line : line.Substring(0, space);
        var rest = space < 0 ? "" : line.Substring(space + 1);
        // The menu that was open before this touch. It is closed at once, and 'show' alone puts it
        // back.
        var menu = openMenu;
        openMenu = null;
        switch (command)
        {
            case "":
                break;
            case "show":
                openMenu = menu;
                Show();
                break;
            case "tap":
                // A bare 'tap' raises Tap on the page's content element and its ancestors. 'tap'
                // with text hands that text to Tap, which finds what shows it.
                if (rest.Length == 0)
                    Gesture(Page.Content, "Tap");
                else
                    Tap(rest, menu);
                break;
            case "double":
                Gesture(Page.Content, "DoubleTap");
                break;
            case "flick":
                Gesture(Page.Content, "Flick");
                break;
            case "select":
                var item = Item(rest);
                if (item == null)
                    break;
                // GestureBegin and then Tap are raised on the item's element and every element
                // above it. The ListBox selection is set between the two, so Tap handlers already
                // see the new SelectedItem.
                Gesture(item, "GestureBegin");
                if (item.Parent is ListBox)
                    ((ListBox)item.Parent).SelectedItem = item.DataContext;
                Gesture(item, "Tap");
                break;
            case "hold":
                item = Item(rest);
                // Opens the context menu attached to the Nth shown item's element, if it has one.
                // The next touch receives this menu as its menu.
                openMenu = item == null ? null : ContextMenuService.GetContextMenu(item);
                break;
            case "back":
                // With a menu open, back only closes it, since openMenu was already cleared above.
                if (menu != null)
                    break;
                // Back on the first page closes the app. Closing is raised, and returning false
                // ends Main.
                if (!PhoneApplicationFrame.Current.CanGoBack)
                {
                    PhoneApplicationService.Current.OnClosing();
                    Console.WriteLine("(the app has closed)");
                    return false;
                }
                PhoneApplicationFrame.Current.GoBack();
                break;
            case "type":
                Type(rest, 0);
                break;
            case "erase":
                // 'erase N' types nothing after removing N characters before the caret. int.Parse
                // throws on a missing or non-numeric count, and that exception goes to the catch
                // filter in Main.
                Type("", int.Parse(rest));
                break;
            case "pick":
                // The header is the first word, and the value is everything after it, compared
                // with each shown item's ToString. So 'pick Size Large' selects the item shown as
                // Large in the visible picker whose Header equals Size.
                var header = rest.Split(' ')[0];
                var picker = Find<ListPicker>(Page).FirstOrDefault(p => Equals(p.Header, header));
                var value = picker == null ? null : picker.ShownItems.FirstOrDefault(i => i.ToString() == rest.Substring(header.Length + 1));
                if (value == null)
                    Console.WriteLine("nothing on the screen shows " + rest);
                else
                    picker.SelectedItem = value;
                break;
            case "wait":
                // Parsed with the invariant culture, so 0.5 means half a second in every locale.
                Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)));
                break;
            default:
                Console.WriteLine("unknown touch: " + line);
                break;
        }
        return true;
    }

    static void Tap(string text, ContextMenu menu)
    {
        // An open context menu takes the tap alone. If none of its items has the text as Header,
        // nothing happens and no message is printed.
        if (menu != null)
        {
            var menuItem = MenuItems(menu).FirstOrDefault(m => Equals(m.Header, text));
            if (menuItem != null)
                menuItem.OnClick();
            return;
        }
        // Equals compares Content with the string, so only buttons whose Content is that exact
        // string match. The first match in Find's depth-first order wins.
        var button = Find<Button>(Page).FirstOrDefault(b => Equals(b.Content, text));
        if (button != null)
        {
            button.OnClick();
            return;
        }
        var bar = ((PhoneApplicationPage)Page).ApplicationBar;
        // A missing or hidden app bar shows nothing. Bar buttons are searched before bar menu
        // items, by Text.
        var barItem = bar == null || !bar.IsVisible ? null
            : bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>()).FirstOrDefault(b => b.Text == text);
        if (barItem == null)
            Console.WriteLine("nothing on the screen shows " + text);
        else
            barItem.RaiseClick();
    }

    static System.Collections.Generic.IEnumerable<MenuItem> MenuItems(ContextMenu menu)
    {
        // Keeps only shown items whose container is a MenuItem. Items with no container, or with a
        // container of another type, are left out.
        return menu.ShownItems.Select(menu.ContainerFor).OfType<MenuItem>();
    }

    /// <summary>Types at the end of the focused text box's text, or over its selection, after erasing
    /// as many characters before the caret where nothing is selected.</summary>
    static void Type(string text, int erase)
    {
        var box = FocusManager.GetFocusedElement() as TextBox;
        if (box == null)
        {
            Console.WriteLine("no text box has the focus");
            return;
        }
        // A selection is first clamped to the text's end. Example: text 'hello', nothing selected,
        // erase 2 gives start 5 and length 0, then length 2 and start 3, so the text becomes 'hel'
        // followed by the typed text, with the caret placed after it.
        var start = box.SelectionLength > 0 ? Math.Min(box.SelectionStart, box.Text.Length) : box.Text.Length;
        var length = Math.Min(box.SelectionLength, box.Text.Length - start);
        if (length == 0)
        {
            length = Math.Min(erase, start);
            start -= length;
        }
        // Setting Text raises TextChanged, but the binding is not written back. TextBox waits for
        // an explicit UpdateSource.
        box.Text = box.Text.Remove(start, length).Insert(start, text);
        box.SelectionStart = start + text.Length;
        box.SelectionLength = 0;
    }

    /// <summary>The element that shows item N (from 1) of the page's list; null, said, where it shows none.</summary>
    static FrameworkElement Item(string number)
    {
        // First throws when the page shows no ListBox. Numbers count shown items from 1, so 0 or a
        // number past the end prints the message and gives null.
        var list = Find<ListBox>(Page).First();
        var item = list.ShownItems.ElementAtOrDefault(int.Parse(number) - 1);
        if (item != null)
            return list.ContainerFor(item);
        Console.WriteLine("nothing on the screen shows item " + number);
        return null;
    }

    /// <summary>Raises the gesture on the listeners of the element and of each element above it.</summary>
    static void Gesture(DependencyObject source, string gesture)
    {
        // Walks up through Parent links, so a listener on any ancestor hears the gesture. Each
        // listener gets its own element as sender and the touched element as original source, and
        // every listener on the way is raised.
        for (var d = source; d != null; d = VisualTreeHelper.GetParent(d))
        {
            var listener = GestureService.GetGestureListener(d);
            if (listener != null)
                listener.Raise(gesture, d, source);
        }
    }

    static System.Collections.Generic.IEnumerable<T> Find<T>(DependencyObject d) where T : DependencyObject
    {
        // A collapsed element hides its whole subtree from the search. The search is depth-first
        // in child order, so FirstOrDefault takes the first match in that order.
        if (d is UIElement && ((UIElement)d).Visibility == Visibility.Collapsed)
            yield break;
        if (d is T)
            yield return (T)d;
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
            foreach (var found in Find<T>(VisualTreeHelper.GetChild(d, i)))
                yield return found;
    }

    static void Show()
    {
        Console.WriteLine("== " + Page.GetType().Name);
        Print(Page);
        // Listed only while a menu is open, that is, right after 'hold' and through any further
        // 'show'.
        if (openMenu != null)
            Console.WriteLine("context menu: " + string.Join(" | ", MenuItems(openMenu).Select(m => m.Header)));
        var bar = ((PhoneApplicationPage)Page).ApplicationBar;
        if (bar != null && bar.IsVisible)
        {
            Console.WriteLine("app bar: " + string.Join(" ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(Label)));
            if (bar.MenuItems.Count > 0)
                Console.WriteLine("menu: " + string.Join(" ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(Label)));
        }
    }

    static string Label(ApplicationBarMenuItem item)
    {
        return "[" + item.Text + (item.IsEnabled ? "" : " (disabled)") + "]";
    }

    static void Print(DependencyObject d)
    {
        // Collapsed elements and everything under them are left out, the same rule Find uses, so
        // what is printed matches what touches can reach.
        if (d is UIElement && ((UIElement)d).Visibility == Visibility.Collapsed)
            return;
        var list = d as ListBox;
        // A ListBox prints its shown items numbered from 1, the numbers that 'select' and 'hold'
        // take. Each item is printed on one line of all its texts, and nothing under the list is
        // printed separately.
        if (list != null)
        {
            var items = list.ShownItems.ToList();
            for (int i = 0; i < items.Count; i++)
                Console.WriteLine((i + 1) + ". " + Texts(list.ContainerFor(items[i])) + (ReferenceEquals(items[i], list.SelectedItem) ? "  (selected)" : ""));
            return;
        }
        var text = Text(d);
        if (text != null)
            Console.WriteLine(text);
        // Buttons and pickers print only their own line, so the text inside a button is not
        // printed a second time.
        if (d is Button || d is ListPicker)
            return;
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
            Print(VisualTreeHelper.GetChild(d, i));
    }

    /// <summary>All that an element shows, on one line.</summary>
    static string Texts(DependencyObject d)
    {
        // Joins the element's own text with all its descendants' texts, depth-first, separated by
        // spaces. Unlike Print, it does not skip collapsed elements. A null text adds nothing, and
        // Trim removes the spaces left at the ends.
        var line = new StringBuilder(Text(d));
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
            line.Append(" ").Append(Texts(VisualTreeHelper.GetChild(d, i)));
        return line.ToString().Trim();
    }

    static string Text(DependencyObject d)
    {
        if (d is TextBlock)
            return ((TextBlock)d).Text;
        if (d is TextBox)
            return "[" + ((TextBox)d).Text + "]" + (FocusManager.GetFocusedElement() == d ? " (focused)" : "");
        if (d is Image)
        {
            var image = ((Image)d).Source as BitmapSource;
            var masked = false;
            for (var e = d; e != null; e = VisualTreeHelper.GetParent(e))
                masked |= e is UIElement && ((UIElement)e).OpacityMask != null;
            return image == null ? null : "<image of " + image.Bytes.Length + " bytes>" + (masked ? " (masked)" : "");
        }
        if (d is Button)
            return "(" + ((Button)d).Content + ")";
        if (d is ListPicker)
            return ((ListPicker)d).Header + ": " + ((ListPicker)d).SelectedItem;
        if (d is Pivot)
            return ((Pivot)d).Title as string;
        if (d is PivotItem)
            return "-- " + ((PivotItem)d).Header;
        return null;
    }
}
