/*
 * The three playback states: stopped, playing and paused.
 */
using Microsoft.Phone.Controls;

namespace Lornetro.StoryShow.Views
{
    public enum PlayState
    {
        Stopped,
        Playing,
        Paused
    }
}
