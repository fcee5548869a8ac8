// Stand-in for the phone's choosers (Microsoft.Phone.Tasks): the app is deactivated, a line of
// the host's input names an image file (an empty line cancels), Completed is raised with its
// stream, then the app is activated and its page navigated back to. Not the phone's code.
using System;
using System.IO;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult
    {
        None,
        OK,
        Cancel
    }

    public class TaskEventArgs : EventArgs
    {
        public TaskResult TaskResult { get; internal set; }
    }

    public class PhotoResult : TaskEventArgs
    {
        public Stream ChosenPhoto { get; internal set; }
    }

    public abstract class ChooserBase<TTaskEventArgs> where TTaskEventArgs : TaskEventArgs, new()
    {
        public event EventHandler<TTaskEventArgs> Completed;

        internal abstract string Prompt { get; }

        public void Show()
        {
            var frame = PhoneApplicationFrame.Current;
            var page = (System.Windows.Controls.Page)frame.Content;
            frame.Leave(new Uri("app://external/", UriKind.Absolute), NavigationMode.New, null);
            PhoneApplicationService.Current.OnDeactivated();

            Console.WriteLine(Prompt + " (a file name; an empty line cancels)");
            var line = (Console.ReadLine() ?? "").Trim();
            var result = new TTaskEventArgs();
            using (var stream = File.Exists(line) ? File.OpenRead(line) : null)
            {
                result.TaskResult = stream == null ? TaskResult.Cancel : TaskResult.OK;
                var photo = result as PhotoResult;
                if (photo != null)
                    photo.ChosenPhoto = stream;
                if (Completed != null)
                    Completed(this, result);
            }

            PhoneApplicationService.Current.OnActivated();
            frame.Show(page, NavigationMode.Back);
        }
    }

    public class PhotoChooserTask : ChooserBase<PhotoResult>
    {
        internal override string Prompt
        {
            get { return "choose a photo:"; }
        }
    }

    public class CameraCaptureTask : ChooserBase<PhotoResult>
    {
        internal override string Prompt
        {
            get { return "take a photo:"; }
        }
    }
}
