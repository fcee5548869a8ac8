/*
 * Exposes one process-wide locator, a ServiceProvider created by the static constructor.
 */
namespace Lornetro.Services
{
    public static class ServiceLocator
    {
        public static IServiceLocator Current { get; private set; }

        static ServiceLocator()
        {
            Current = new ServiceProvider();
        }
    }
}
