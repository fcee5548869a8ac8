/*
 * Drives the StoryShow app end to end through a Phone host. Each Run takes a script of steps split
 * by semicolons (taps, typing, picks, waits, chooser answers, show) and returns the text the host
 * printed. Phone.Screens cuts that text into the screens printed by show, and the assertions read
 * index 0 as the latest. xUnit makes a new Phone for each test and disposes it afterwards. What
 * one Run saves is read back by the next, so a test can build shows in one run and check them in a
 * later one. A few tests call App, ServiceLocator or Slideshow directly instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Lornetro.Services;
using Lornetro.StoryShow;
using Lornetro.StoryShow.Models;
using Lornetro.StoryShow.ViewModels;
using Lornetro.StoryShow.Views;
using Xunit;

namespace Tests
{
    /// <summary>StoryShow's jobs, each run from the host as a user would.</summary>
    public sealed class AppTests : IDisposable
    {
        /// <summary>
        /// Owned by this test alone; Dispose below releases it after each test.
        /// </summary>
        readonly Phone phone = new Phone();

        public void Dispose()
        {
            phone.Dispose();
        }

        /// <summary>Makes a show named Trip with photos of the given sizes, in one run of the app.</summary>
        void CreateShow(string touches = "", params int[] photos)
        {
            // Each "tap add photo" opens the chooser, and the next script step answers its prompt
            // with the file phone.Image makes, which the screens later list as an image of that
            // many bytes.
            var adds = string.Concat(photos.Select(size => "tap add photo;" + phone.Image(size + ".jpg", size) + ";"));
            // The touches go after the name is typed and before the photos are added, so callers
            // can pick duration or transition; the show is always named Trip.
            phone.Run("tap add;type Trip;" + touches + adds + "tap save");
        }

        static string OnScreen(string screen)
        {
            // Takes the last image line, so on a page showing more than one image the later one is
            // the one checked.
            return screen.Split('\n').Last(line => line.StartsWith("<image"));
        }

        [Fact]
        public void StartsOnTheMainPageWithItsEmptyListText()
        {
            var screen = phone.Run("show");
            Assert.StartsWith("== MainPage", screen);
            Assert.Contains("No slideshows yet", screen);
            Assert.DoesNotContain("1. ", screen);
        }

        [Fact]
        public void AboutShowsTheProductVersionAndCopyrightAndBackReturns()
        {
            // Screens count back from the last show: index 1 is the About page, and index 0 is the
            // main page after back.
            var screens = Phone.Screens(phone.Run("tap about;show;back;show"));
            Assert.StartsWith("AboutPage", screens[1]);
            Assert.Contains("StoryShow\n1.0.0.0\nCopyright © Lornetro 2012", screens[1]);
            Assert.StartsWith("MainPage", screens[0]);
        }

        [Fact]
        public void BackOnTheMainPageClosesTheApp()
        {
            // After back on the main page the trailing show prints no screen header at all, only
            // the closing notice.
            var output = phone.Run("back;show");
            Assert.EndsWith("(the app has closed)\n", output);
            Assert.DoesNotContain("==", output);
        }

        [Fact]
        public void SettingsCommandOpensTheSettingsPage()
        {
            // Nothing on the screen binds the command, so it is run as the app's own code would.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", phone.Home);
            var app = new App();
            app.RootFrame.Navigate(MainPage.MakeURI());
            ServiceLocator.Current.GetInstance<MainViewModel>().SettingsCommand.Execute(null);
            Assert.IsType<SettingsPage>(app.RootFrame.Content);
            // CanGoBack proves the settings page was pushed on top of the main page rather than
            // replacing it.
            Assert.True(app.RootFrame.CanGoBack);
        }

        [Fact]
        public void CreatesAShowKeptInTheStore()
        {
            // Four shows give screens 3 to 0: just after add, after typing only spaces, after the
            // picks and both photos, and after save.
            var output = phone.Run("tap add;show;type   ;show;type Trip;pick duration 3;pick sort Random;pick transition Fade;"
                + "tap add photo;" + phone.Image("a.jpg", 100) + ";tap take photo;" + phone.Image("b.jpg", 200) + ";show;tap save;show");
            var screens = Phone.Screens(output);
            Assert.Contains("[save (disabled)]", screens[3]);
            // Typing only spaces keeps save disabled, so a blank name counts as no name.
            Assert.Contains("[save (disabled)]", screens[2]);
            Assert.Contains("duration: 3\nsort: Random\ntransition: Fade", screens[1]);
            Assert.Contains("1. <image of 100 bytes>\n2. <image of 200 bytes>", screens[1]);
            Assert.Contains("1. Trip 2 photos", screens[0]);

            // Both photos are kept as files in the store, 100 and 200 bytes, in whichever order
            // the store lists them.
            Assert.Equal(new long[] { 100, 200 }, Directory.GetFiles(phone.Store, "*.jpg").Select(f => new FileInfo(f).Length).OrderBy(l => l));
            Assert.Single(Directory.GetFiles(Path.Combine(phone.Store, "Shared", "ShellContent")));

            // A fresh Run reads the show back from the store, which proves the save outlived the
            // first run.
            screens = Phone.Screens(phone.Run("show;select 1;show"));
            Assert.Contains("1. Trip 2 photos", screens[1]);
            Assert.Contains("1. <image of 100 bytes>\n2. <image of 200 bytes>", screens[0]);
            Assert.Contains("duration: 3", screens[0]);
        }

        [Fact]
        public void EditsAShowAndDeletesTheRemovedPhotosFile()
        {
            CreateShow("", 100, 200);
            // Trace: select 1 opens Trip (screen 2), erase 4 clears the four letters and disables
            // save (screen 1), then the rename, removal of the second photo and save give screen
            // 0.
            var screens = Phone.Screens(phone.Run("select 1;show;erase 4;show;type Winter;select 2;tap delete photo;tap save;show"));
            Assert.Contains("TRIP\n", screens[2]);
            Assert.Contains("[save (disabled)]", screens[1]);
            Assert.Contains("1. Winter 1 photos", screens[0]);
            // Only the 100-byte file is left, so deleting the second photo and saving also removed
            // its file.
            Assert.Equal(100, new FileInfo(Directory.GetFiles(phone.Store, "*.jpg").Single()).Length);
        }

        [Fact]
        public void CancelLeavesTheShowAsItWas()
        {
            CreateShow("", 100, 200);
            // "type  2" makes the name "Trip 2", and a photo is deleted, yet after cancel neither
            // change is saved.
            var screen = phone.Run("select 1;type  2;select 1;tap delete photo;tap cancel;show");
            Assert.Contains("1. Trip 2 photos", screen);
            Assert.Equal(2, Directory.GetFiles(phone.Store, "*.jpg").Length);
        }

        [Fact]
        public void UnsavedEditsSurviveTheChoosers()
        {
            // The empty step after "tap take photo" answers the chooser with an empty line, which
            // cancels it, so no second photo is added.
            var screen = phone.Run("tap add;type Trip;tap add photo;" + phone.Image("a.jpg", 100) + ";tap take photo;;show");
            Assert.Contains("[Trip]", screen);
            Assert.Contains("1. <image of 100 bytes>", screen);
            Assert.DoesNotContain("2. ", screen);
        }

        [Fact]
        public void TheSelectedShowIsSelectedAgainOnReturn()
        {
            CreateShow();
            // CreateShow with no photos gives a show of 0 photos; after cancel returns to the
            // list, that show is marked as selected.
            var screen = phone.Run("select 1;tap cancel;show");
            Assert.Contains("1. Trip 0 photos  (selected)", screen);
        }

        [Fact]
        public void ASerializedShowComesBackWithItsNameDurationTransitionAndPhotos()
        {
            var show = new Slideshow { Name = "Trip", Duration = 3, TransitionMode = TransitionMode.Circle };
            show.Photos.Add(new Photo());
            var copy = Slideshow.Deserialize(Slideshow.Serialize(show));
            // Duration compares as 3.0, so it comes back as a double.
            Assert.Equal(("Trip", 3.0, TransitionMode.Circle), (copy.Name, copy.Duration, copy.TransitionMode));
            Assert.Equal(show.Photos[0].Id, copy.Photos.Single().Id);
        }

        [Fact]
        public void PlaysAShowLoopingWithPauseFlickAndDoubleTap()
        {
            CreateShow("pick duration 1;pick transition WipeLeft;", 100, 200);
            // Eight shows give screens 7 to 0. They are: start, one second, two seconds (the show
            // loops back to the first photo), a tap showing the bar, five seconds paused, a flick,
            // a double tap, and the final list after both photos are removed.
            var screens = Phone.Screens(phone.Run("hold 1;tap play;show;wait 1;show;wait 1;show;tap;show;tap pause;wait 5;show;tap play;flick;show;double tap;show"
                + ";hold 1;tap play;back;select 1;select 1;tap delete photo;select 1;tap delete photo;tap save;wait 2;show"));
            // While playing, the app bar stays hidden until the screen is tapped; a WipeLeft
            // transition marks its images as masked.
            Assert.StartsWith("SlideshowPage\n<image of 100 bytes> (masked)\n", screens[7]);
            Assert.DoesNotContain("app bar", screens[7]);
            Assert.Equal("<image of 200 bytes> (masked)", OnScreen(screens[6]));
            Assert.Equal("<image of 100 bytes> (masked)", OnScreen(screens[5]));
            Assert.Contains("app bar: [pause]", screens[4]);
            // After five seconds paused, the show still holds the first photo and the bar offers
            // play.
            Assert.Equal("<image of 100 bytes> (masked)", OnScreen(screens[3]));
            Assert.Contains("app bar: [play]", screens[3]);
            Assert.Equal("<image of 200 bytes> (masked)", OnScreen(screens[2]));
            Assert.StartsWith("MainPage", screens[1]);
            // The shows left by double tap and by back play no more, so taking their photos away is safe.
            Assert.Contains("1. Trip 0 photos", screens[0]);
        }

        [Fact]
        public void AShowWithoutPhotosStaysIdleAndAFadeHasNoMask()
        {
            CreateShow("pick transition Fade;");
            CreateShow("pick transition Fade;", 100);
            // hold 1 is the show without photos and hold 2 the one with a photo. The empty show
            // prints only its header, even after ten seconds and a flick.
            var screens = Phone.Screens(phone.Run("hold 1;tap play;wait 10;flick;show;back;hold 2;tap play;show"));
            Assert.Equal("SlideshowPage\n", screens[1]);
            Assert.Equal("<image of 100 bytes>", OnScreen(screens[0]));
            // The second argument starts the app at that address; a slideshow id found nowhere
            // gives the same empty page.
            Assert.Equal("SlideshowPage\n", Phone.Screens(phone.Run("show", SlideshowPage.MakeURI(Guid.NewGuid()).ToString()))[0]);
        }

        [Fact]
        public void PinsAShowToStartAndUnpinsIt()
        {
            CreateShow("", 100);
            var screen = phone.Run("hold 1;tap pin to start;hold 1;show");
            Assert.Contains("context menu: play | edit | unpin from start | delete", screen);
            // A tile line is tab-separated: navigation address, title, background image, count.
            // The id is cut from the address to build the expected image path.
            var tile = phone.Tiles.Last().Split('\t');
            var id = tile[0].Substring("/Views/SlideshowPage.xaml?SlideshowId=".Length);
            Assert.Equal(new[] { "Trip", "isostore:/Shared/ShellContent/" + id + ".jpg", "1" }, tile.Skip(1));

            phone.Run("select 1;type  2;tap save");
            // Renaming the show to "Trip 2" and saving rewrites the pinned tile's title.
            Assert.Equal("Trip 2", phone.Tiles.Last().Split('\t')[1]);

            // Starting at the tile's address opens the show directly; tap shows its bar, and home
            // goes to the main page.
            var screens = Phone.Screens(phone.Run("show;tap;tap home;show", tile[0]));
            Assert.StartsWith("SlideshowPage\n<image of 100 bytes>", screens[1]);
            Assert.StartsWith("MainPage", screens[0]);

            phone.Run("hold 1;tap unpin from start");
            // Unpinning leaves only the app's own tile, whose fields are all empty.
            Assert.Equal(new[] { "/\t\t\t" }, phone.Tiles);
        }

        [Fact]
        public void DeletesAShowOnlyWhenTheDialogIsAnsweredOk()
        {
            CreateShow("", 100);
            phone.Run("hold 1;tap pin to start");
            // The first delete is answered cancel and changes nothing (screen 1); the second is
            // answered ok (screen 0).
            var output = phone.Run("hold 1;tap delete;cancel;show;hold 1;tap delete;ok;show");
            var screens = Phone.Screens(output);
            Assert.Contains("[Are you sure?] Do you really want to delete Trip?", output);
            Assert.Contains("1. Trip 1 photos", screens[1]);
            Assert.Contains("No slideshows yet", screens[0]);
            Assert.Empty(Directory.GetFiles(phone.Store, "*.jpg"));
            // Deleting the show also removed its pinned tile, leaving only the app's own.
            Assert.Single(phone.Tiles);
            Assert.Contains("No slideshows yet", phone.Run("show"));
        }
    }
}
