/*
 * Holds no state or behaviour; only a parameterless constructor is defined.
 */
using Lornetro.Core;

namespace Lornetro.StoryShow
{
    public class Settings
    {
        public Settings()
        {
        }
    }
}
