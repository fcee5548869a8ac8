// Stand-in for the phone's Microsoft.Phone.Shell: the app bar, the application service with its
// State and lifetime events (raised by the host), and the start screen's tiles, kept in a file of
// the phone beside the apps' stores. Not the phone's code; a plain replacement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Markup;

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBarMenuItem
    {
        bool IsEnabled { get; set; }
        string Text { get; set; }
        event EventHandler Click;
    }

    public interface IApplicationBarIconButton : IApplicationBarMenuItem
    {
        Uri IconUri { get; set; }
    }

    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        bool IsMenuEnabled { get; set; }
        IList Buttons { get; }
        IList MenuItems { get; }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar : IApplicationBar
    {
        public ApplicationBar()
        {
            IsVisible = true;
            IsMenuEnabled = true;
            // Any number of buttons may be added here; the phone's app bar holds at most four.
            Buttons = new ArrayList();
            MenuItems = new ArrayList();
        }

        public bool IsVisible { get; set; }
        public bool IsMenuEnabled { get; set; }
        public IList Buttons { get; private set; }
        public IList MenuItems { get; private set; }
    }

    public class ApplicationBarMenuItem : IApplicationBarMenuItem
    {
        public ApplicationBarMenuItem()
        {
            IsEnabled = true;
        }

        public bool IsEnabled { get; set; }
        public string Text { get; set; }
        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (IsEnabled && Click != null)
                Click(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem, IApplicationBarIconButton
    {
        public Uri IconUri { get; set; }
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
            State = new Dictionary<string, object>();
        }

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void OnLaunching()
        {
            if (Launching != null) Launching(this, new LaunchingEventArgs());
        }

        internal void OnActivated()
        {
            if (Activated != null) Activated(this, new ActivatedEventArgs());
        }

        internal void OnDeactivated()
        {
            if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs());
        }

        internal void OnClosing()
        {
            if (Closing != null) Closing(this, new ClosingEventArgs());
        }
    }

    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public Uri BackgroundImage { get; set; }
        public int? Count { get; set; }
    }

    /// <summary>
    /// A tile of the start screen. The screen begins with the app's own tile ("/"); it is kept in
    /// StartScreen.txt, a line a tile (uri, title, background image, count, split by tabs).
    /// </summary>
    public sealed class ShellTile
    {
        static List<ShellTile> tiles;

        static string FileName
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StartScreen.txt"); }
        }

        static List<ShellTile> Tiles
        {
            get
            {
                if (tiles == null)
                    tiles = File.Exists(FileName)
                        ? File.ReadAllLines(FileName).Select(Read).ToList()
                        : new List<ShellTile> { new ShellTile { NavigationUri = new Uri("/", UriKind.Relative), Data = new StandardTileData() } };
                return tiles;
            }
        }

        public static IEnumerable<ShellTile> ActiveTiles
        {
            get { return Tiles; }
        }

        public Uri NavigationUri { get; private set; }

        internal StandardTileData Data { get; private set; }

        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            // A tile whose uri is already on the screen is added again here, where the phone
            // throws.
            Tiles.Add(new ShellTile { NavigationUri = navigationUri, Data = (StandardTileData)initialData });
            Save();
        }

        public void Update(ShellTileData data)
        {
            // The whole data is replaced here, so properties left unset are cleared; the phone
            // changes only the properties that are set.
            Data = (StandardTileData)data;
            Save();
        }

        public void Delete()
        {
            // The app's own tile can be removed here too, which the phone does not allow.
            Tiles.Remove(this);
            Save();
        }

        static ShellTile Read(string line)
        {
            var parts = line.Split('\t');
            return new ShellTile
            {
                NavigationUri = new Uri(parts[0], UriKind.RelativeOrAbsolute),
                Data = new StandardTileData
                {
                    Title = parts[1],
                    BackgroundImage = parts[2].Length == 0 ? null : new Uri(parts[2], UriKind.RelativeOrAbsolute),
                    Count = parts[3].Length == 0 ? (int?)null : int.Parse(parts[3])
                }
            };
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllLines(FileName, Tiles.Select(t => string.Join("\t", t.NavigationUri, t.Data.Title, t.Data.BackgroundImage, t.Data.Count)));
        }
    }

    public static class SystemTray
    {
        public static readonly System.Windows.DependencyProperty IsVisibleProperty =
            System.Windows.DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(SystemTray), new System.Windows.PropertyMetadata(true));

        public static void SetIsVisible(System.Windows.DependencyObject element, bool isVisible)
        {
            element.SetValue(IsVisibleProperty, isVisible);
        }
    }
}
