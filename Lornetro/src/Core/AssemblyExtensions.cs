using System.Reflection;

namespace Lornetro.Core
{
    /// <summary>
    /// Provides extension methods for the <see cref="Assembly"/> class.
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// Gets the specified custom attribute of an assembly.
        /// </summary>
        /// <typeparam name="T">Type to get from the assembly.</typeparam>
        /// <param name="assembly">The assembly to inspect.</param>
        /// <returns>Returns the specified custom attribute of an assembly.</returns>
        public static T GetAttribute<T>(this Assembly assembly)
            where T : System.Attribute
        {
            // Returns null when the attribute is absent; throws if it is applied more than once.
            return (T)System.Attribute.GetCustomAttribute(assembly, typeof(T));
        }
    }
}
