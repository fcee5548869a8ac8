// Stand-in for the phone's System.Windows.Media: brushes, transforms and images as plain objects
// (an image keeps its bytes; nothing is decoded or drawn), and storyboards as timers on the
// phone's clock. Property animation is not rebuilt. Not the phone's code; a plain replacement.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Markup;

namespace System.Windows
{
    public struct Duration
    {
        readonly TimeSpan? timeSpan;

        public Duration(TimeSpan timeSpan)
        {
            this.timeSpan = timeSpan;
        }

        public bool HasTimeSpan
        {
            get { return timeSpan.HasValue; }
        }

        public TimeSpan TimeSpan
        {
            get { return timeSpan.Value; }
        }
    }
}

namespace System.Windows.Media
{
    public class Brush : DependencyObject
    {
    }

    public class GradientStop : DependencyObject
    {
    }

    [ContentProperty("GradientStops")]
    public class GradientBrush : Brush
    {
        public GradientBrush()
        {
            GradientStops = new List<GradientStop>();
        }

        public List<GradientStop> GradientStops { get; private set; }
    }

    public class LinearGradientBrush : GradientBrush
    {
    }

    public class RadialGradientBrush : GradientBrush
    {
    }

    public class CompositeTransform : DependencyObject
    {
    }

    public class PlaneProjection : DependencyObject
    {
    }

    public class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        internal byte[] Bytes = new byte[0];

        /// <summary>Images are not decoded here, so their size is not known.</summary>
        public int PixelWidth
        {
            get { return 0; }
        }

        public int PixelHeight
        {
            get { return 0; }
        }

        public void SetSource(Stream streamSource)
        {
            var copy = new MemoryStream();
            streamSource.CopyTo(copy);
            Bytes = copy.ToArray();
        }
    }

    public sealed class BitmapImage : BitmapSource
    {
    }

    public sealed class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(BitmapSource source)
        {
            Bytes = (byte[])source.Bytes.Clone();
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// The stored bytes are written unchanged: the target width, height, orientation and
        /// quality are ignored, unlike the phone's SaveJpeg, which encodes a JPEG scaled to the
        /// target size.
        /// </summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            targetStream.Write(bitmap.Bytes, 0, bitmap.Bytes.Length);
        }
    }
}

namespace System.Windows.Media.Animation
{
    public enum ClockState
    {
        Active,
        Filling,
        Stopped
    }

    public struct KeyTime
    {
        public static KeyTime FromTimeSpan(TimeSpan timeSpan)
        {
            return new KeyTime { TimeSpan = timeSpan };
        }

        public TimeSpan TimeSpan { get; private set; }
    }

    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }

        public event EventHandler Completed;

        internal virtual TimeSpan NaturalDuration
        {
            // A timeline whose Duration is not set lasts zero here, so a DoubleAnimation without
            // one completes at once; the phone gives such an animation one second.
            get { return Duration.HasTimeSpan ? Duration.TimeSpan : TimeSpan.Zero; }
        }

        internal void RaiseCompleted()
        {
            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }
    }

    public class DoubleAnimation : Timeline
    {
    }

    /// <summary>A key frame at its KeyTime; its value is not animated here.</summary>
    public abstract class KeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
    }

    public abstract class DoubleKeyFrame : KeyFrame
    {
    }

    public sealed class DiscreteDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public sealed class LinearDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public abstract class PointKeyFrame : KeyFrame
    {
    }

    public sealed class DiscretePointKeyFrame : PointKeyFrame
    {
    }

    /// <summary>An animation that lasts until its last key frame, unless its Duration is set.</summary>
    [ContentProperty("KeyFrames")]
    public abstract class KeyFrameAnimation<TKeyFrame> : Timeline where TKeyFrame : KeyFrame
    {
        protected KeyFrameAnimation()
        {
            KeyFrames = new List<TKeyFrame>();
        }

        public List<TKeyFrame> KeyFrames { get; private set; }

        internal override TimeSpan NaturalDuration
        {
            get { return Duration.HasTimeSpan ? Duration.TimeSpan : KeyFrames.Select(k => k.KeyTime.TimeSpan).DefaultIfEmpty().Max(); }
        }
    }

    public sealed class DoubleAnimationUsingKeyFrames : KeyFrameAnimation<DoubleKeyFrame>
    {
    }

    public sealed class PointAnimationUsingKeyFrames : KeyFrameAnimation<PointKeyFrame>
    {
    }

    /// <summary>
    /// A timer of its Duration, or of its longest child's, on the phone's clock: Completed is raised
    /// when that much of the clock has run while it is neither paused nor stopped.
    /// </summary>
    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        ClockState state = ClockState.Stopped;
        TimeSpan remaining;
        bool paused;

        public Storyboard()
        {
            Children = new List<Timeline>();
        }

        public List<Timeline> Children { get; private set; }

        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);

        public static readonly DependencyProperty TargetPropertyProperty =
            DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), null);

        public static void SetTargetName(Timeline element, string name)
        {
            element.SetValue(TargetNameProperty, name);
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path)
        {
            element.SetValue(TargetPropertyProperty, path);
        }

        internal override TimeSpan NaturalDuration
        {
            get { return Duration.HasTimeSpan ? Duration.TimeSpan : Children.Select(c => c.NaturalDuration).DefaultIfEmpty().Max(); }
        }

        static Threading.Dispatcher Clock
        {
            get { return Deployment.Current.Dispatcher; }
        }

        public void Begin()
        {
            Clock.Cancel(this);
            state = ClockState.Active;
            paused = false;
            Clock.At(Clock.Now + NaturalDuration, this, OnCompleted);
        }

        public void Pause()
        {
            if (state != ClockState.Active || paused)
                return;
            paused = true;
            remaining = Clock.Due(this) - Clock.Now;
            Clock.Cancel(this);
        }

        public void Resume()
        {
            if (!paused)
                return;
            paused = false;
            Clock.At(Clock.Now + remaining, this, OnCompleted);
        }

        public void Stop()
        {
            Clock.Cancel(this);
            state = ClockState.Stopped;
            paused = false;
        }

        public ClockState GetCurrentState()
        {
            return state;
        }

        void OnCompleted()
        {
            state = ClockState.Filling;
            RaiseCompleted();
        }
    }
}
