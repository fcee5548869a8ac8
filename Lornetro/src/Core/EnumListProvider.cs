using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;

namespace Lornetro.Core
{
    /// <summary>
    /// Provides a list of enumerated values for a specified type.
    /// </summary>
    public class EnumListProvider<T> : IEnumerable<T>
    {
        /// <summary>
        /// May be a nullable enum such as Nullable&lt;Color&gt;; the values come from the
        /// underlying enum.
        /// </summary>
        private Type enumType;

        /// <summary>
        /// Instantiates an <see cref="EnumListProvider{T}"/> object.
        /// </summary>
        public EnumListProvider()
        {
            EnumType = typeof(T);
        }

        /// <summary>
        /// Gets or sets enumerated type.
        /// </summary>
        public Type EnumType
        {
            get
            {
                return enumType;
            }
            set
            {
                // Null is accepted without checks; GetEnumerator then throws.
                if (enumType != value)
                {
                    if (value != null)
                    {
                        // Unwraps Nullable<TEnum> so a nullable enum passes the enum check.
                        Type t = (Nullable.GetUnderlyingType(value) ?? value);
                        if (!t.IsEnum)
                        {
                            throw new ArgumentException("EnumType must be an Enum.");
                        }
                    }
                    enumType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show description attribute.
        /// </summary>
        public bool ShowDescription { get; set; }

        #region IEnumerable Members

        /// <summary>
        /// Gets the collection as an IEnumerator.
        /// </summary>
        /// <returns>Collection as an IEnumerator.</returns>
        /// <exception cref="InvalidOperationException">EnumType has not been set.</exception>
        public IEnumerator GetEnumerator()
        {
            if (enumType == null)
            {
                throw new InvalidOperationException("The EnumType must be specified.");
            }

            Type t = (Nullable.GetUnderlyingType(enumType) ?? enumType);
            Array values = EnumHelper.GetValues(t);

            if (ShowDescription)
            {
                var list = new List<string>();
                if (enumType != t)
                {
                    // For a nullable enum, a leading null entry represents "no value".
                    list.Add(null);
                }

                foreach (var value in values)
                {
                    var item = value.ToString();
                    // Looked up by ToString name. An undefined or combined-flags value gives no
                    // field, and fieldInfo is null.
                    var fieldInfo = t.GetField(item);

                    var attributes = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                        item = ((DescriptionAttribute)attributes[0]).Description;

                    list.Add(item);
                }

                return list.GetEnumerator();
            }

            if (enumType == t)
            {
                return values.GetEnumerator();
            }

            // For a nullable type the values are shifted by one so slot 0 stays empty. For example
            // three values give a four-item array starting with null; an array of objects holds
            // that null where an array of the enum would hold its default value.
            Array tempArray = Array.CreateInstance(typeof(object), values.Length + 1);
            values.CopyTo(tempArray, 1);
            return tempArray.GetEnumerator();
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Gets the enum as an IEnumerator.
        /// </summary>
        /// <returns>Collection as an IEnumerator.</returns>
        /// <exception cref="InvalidOperationException">EnumType has not been set.</exception>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // The non-generic enumerators are not IEnumerator<T>, so each item is cast in turn.
            var enumerator = GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return (T)enumerator.Current;
            }
        }

        #endregion
    }
}
