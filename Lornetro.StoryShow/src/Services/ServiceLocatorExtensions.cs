/*
 * Shorthand for getting the registered IConfigurationService from any IServiceLocator through its
 * generic GetInstance call.
 */
using Lornetro.Services;

namespace Lornetro.StoryShow.Services
{
    public static class ServiceLocatorExtensions
    {
        public static IConfigurationService GetConfigurationService(this IServiceLocator serviceLocator)
        {
            return serviceLocator.GetInstance<IConfigurationService>();
        }
    }
}
