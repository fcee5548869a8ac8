using System;
using System.Linq;
using System.Reflection;

namespace Lornetro.Core
{
    /// <summary>
    /// Provides a class that returns information regarding enums.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Gets a list of values for a specified enum type.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the enum.
        /// </typeparam>
        /// <returns>
        /// Array of values of the enum.
        /// </returns>
        public static T[] GetValues<T>()
        {
            // Cast throws InvalidCastException when T is not the enum type itself.
            return GetValues(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// Gets a list of values for a specified enum type.
        /// </summary>
        /// <param name="type">
        /// The type of the enum.
        /// </param>
        /// <returns>
        /// Array of values of the enum.
        /// </returns>
        public static object[] GetValues(Type type)
        {
            if (!type.IsEnum)
            {
                throw new ArgumentException("Type '" + type.Name + "' is not an enum.");
            }

            // Enum members are public static literal fields; the returned values come in field
            // order, not sorted by value.
            return (from field in type.GetFields(BindingFlags.Public | BindingFlags.Static)
                    where field.IsLiteral
                    select field.GetValue(null)).ToArray();
        }

        /// <summary>
        /// Gets a value of the respective enum.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the enum.
        /// </typeparam>
        /// <param name="name">
        /// The name of the value in the enum.
        /// </param>
        /// <returns>
        /// The value of the respective enum type.
        /// </returns>
        public static T GetValue<T>(string name)
        {
            return (T)GetValue(typeof(T), name);
        }

        /// <summary>
        /// Gets a value of the respective enum.
        /// </summary>
        /// <param name="type">
        /// The type of the enum.
        /// </param>
        /// <param name="name">
        /// The name of the value in the enum.
        /// </param>
        /// <returns>
        /// The value of the respective enum type.
        /// </returns>
        public static object GetValue(Type type, string name)
        {
            if (!type.IsEnum)
            {
                throw new ArgumentException("Type '" + type.Name + "' is not an enum.");
            }

            // An unknown name gives a null field, and the next line throws NullReferenceException.
            // The lookup is case-sensitive.
            var fi = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return fi.GetValue(null);
        }

        /// <summary>
        /// Gets a list of names for a specified enum type.
        /// </summary>
        /// <typeparam name="T">
        /// Type of enum to get names for.
        /// </typeparam>
        /// <returns>
        /// Array of enum names.
        /// </returns>
        public static string[] GetNames<T>()
        {
            var enumType = typeof(T);

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Type '" + enumType.Name + "' is not an enum.");
            }

            var fields = enumType.GetFields(BindingFlags.Public | BindingFlags.Static);
            return fields.Where(field => field.IsLiteral).Select(field => field.Name).ToArray();
        }
    }
}
