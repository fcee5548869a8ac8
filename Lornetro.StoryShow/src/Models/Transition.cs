/*
 * Lists the transition modes and the animation styles that group them. The Transition attributes
 * attach a duration to most modes, and a Linear or Radial style to the reveal, wipe and circle
 * modes. Description attributes give the spaced display text for the multi-word names. None and
 * SlideRight carry no Transition attribute at all.
 */
using System;
using System.ComponentModel;

namespace Lornetro.StoryShow.Models
{
    public enum TransitionMode
    {
        None,
        [Transition(Duration = 0.3125)]
        Fade,
        [Transition(Duration = 0.75)]
        Crossfade,
        [Description("Slide Left")]
        [Transition(Duration = 0.5)]
        SlideLeft,
        [Description("Slide Right")]
        SlideRight,
        [Description("Slide Down")]
        [Transition(Duration = 0.5)]
        SlideDown,
        [Description("Slide Up")]
        [Transition(Duration = 0.5)]
        SlideUp,
        [Transition(Duration = 1.2)]
        Flip,
        /// <summary>
        /// The Transition attribute groups modes by how they animate; modes that give no style
        /// keep None and get no mask.
        /// </summary>
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Reveal Left")]
        RevealLeft,
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Reveal Right")]
        RevealRight,
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Reveal Down")]
        RevealDown,
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Reveal Up")]
        RevealUp,
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Wipe Left")]
        WipeLeft,
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Wipe Right")]
        WipeRight,
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Wipe Down")]
        WipeDown,
        [Transition(TransitionStyle.Linear, Duration = 0.5)]
        [Description("Wipe Up")]
        WipeUp,
        /// <summary>
        /// Circle is the only mode given the Radial style.
        /// </summary>
        [Transition(TransitionStyle.Radial, Duration = 1)]
        Circle,
    }

    /// <summary>
    /// Linear is given only to the four reveal and four wipe modes, and Radial only to Circle.
    /// </summary>
    public enum TransitionStyle
    {
        None,
        Linear,
        Radial
    }
}
