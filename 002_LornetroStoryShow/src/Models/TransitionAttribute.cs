using System;

namespace Lornetro.StoryShow.Models
{
    /// <summary>
    /// Attached to TransitionMode members to give each effect's mask shape and length in seconds.
    /// </summary>
    public class TransitionAttribute : Attribute
    {
        public TransitionStyle TransitionStyle { get; set; }
        /// <summary>
        /// Matches the length of the storyboard of the same name in the page XAML, for example
        /// 0.3125 for Fade.
        /// </summary>
        public double Duration { get; set; }
    }

    /// <summary>
    /// Picks which opacity mask brush the page sets on the incoming image.
    /// </summary>
    public enum TransitionStyle
    {
        Linear,
        Radial
    }
    /// <summary>
    /// Each member name plus "Transition" must name a storyboard in the page resources, or that
    /// effect plays no animation.
    /// </summary>
    public enum TransitionMode
    {
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.3125)]
        Fade,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.75)]
        Crossfade,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        SlideLeft,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        SlideDown,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        SlideUp,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 1.2)]
        Flip,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        RevealLeft,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        RevealRight,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        RevealDown,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        RevealUp,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        WipeLeft,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        WipeRight,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        WipeDown,
        [Transition(TransitionStyle = TransitionStyle.Linear, Duration = 0.5)]
        WipeUp,
        [Transition(TransitionStyle = TransitionStyle.Radial, Duration = 1)]
        Circle
    }
}
