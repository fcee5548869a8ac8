/*
 * Tags a member with a transition style and a duration. SlideshowPage reads the style from
 * TransitionMode fields to choose an opacity mask.
 */
using System;

namespace Lornetro.StoryShow.Models
{
    public class TransitionAttribute : Attribute
    {
        public TransitionAttribute()
        {
        }

        public TransitionAttribute(TransitionStyle transitionStyle)
        {
            TransitionStyle = transitionStyle;
        }

        public TransitionStyle TransitionStyle { get; set; }
        public double Duration { get; set; }
    }
}
