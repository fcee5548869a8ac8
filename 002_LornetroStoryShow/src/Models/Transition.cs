using System;
using System.ComponentModel;

namespace Lornetro.StoryShow.Models
{
    /// <summary>
    /// Values with a space in their name carry a Description with the text to show instead of the
    /// member name.
    /// </summary>
    public enum TransitionMode
    {
        None,
        Fade,
        Crossfade,
        [Description("Slide Left")]
        SlideLeft,
        [Description("Slide Right")]
        SlideRight,
        [Description("Slide Down")]
        SlideDown,
        [Description("Slide Up")]
        SlideUp,
        Flip,
        /// <summary>
        /// The Transition attribute groups modes by how they animate, and modes without it have no
        /// style set.
        /// </summary>
        [Transition(TransitionStyle.Linear)]
        [Description("Reveal Left")]
        RevealLeft,
        [Transition(TransitionStyle.Linear)]
        [Description("Reveal Right")]
        RevealRight,
        [Transition(TransitionStyle.Linear)]
        [Description("Reveal Down")]
        RevealDown,
        [Transition(TransitionStyle.Linear)]
        [Description("Reveal Up")]
        RevealUp,
        [Transition(TransitionStyle.Linear)]
        [Description("Wipe Left")]
        WipeLeft,
        [Transition(TransitionStyle.Linear)]
        [Description("Wipe Right")]
        WipeRight,
        [Transition(TransitionStyle.Linear)]
        [Description("Wipe Down")]
        WipeDown,
        [Transition(TransitionStyle.Linear)]
        [Description("Wipe Up")]
        WipeUp,
        [Transition(TransitionStyle.Radial)]
        Circle,
    }

    /// <summary>
    /// Read from TransitionAttribute on TransitionMode members.
    /// </summary>
    public enum TransitionStyle
    {
        None,
        Linear,
        Radial
    }

    public class TransitionAttribute : Attribute
    {
        public TransitionAttribute(TransitionStyle transitionStyle)
        {
            TransitionStyle = transitionStyle;
        }
        public TransitionStyle TransitionStyle { get; private set; }
    }
}
