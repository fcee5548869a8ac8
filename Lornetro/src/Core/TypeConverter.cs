using System;
using Lornetro.Core.Properties;

namespace Lornetro.Core
{
    public abstract class TypeConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Throws a NotSupportedException describing an unsupported conversion.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>Does not return; always throws.</returns>
        protected Exception GetConvertFromException(object value)
        {
            // Builds a message naming this converter and the source type, using a placeholder text
            // for null.
            string text;
            if (value == null)
            {
                text = Resources.ToStringNull;
            }
            else
            {
                text = value.GetType().FullName;
            }
            // Always throws, so callers of the returned Exception never receive it.
            throw new NotSupportedException(string.Format(Resources.ConvertFromException,
                GetType().Name, text));
        }
    }
}
