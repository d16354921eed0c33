// Stands in for Prism's NavigationParameters (Prism.Navigation): keyed values with Prism's conversions on read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Prism.Navigation
{
    public class NavigationParameters : INavigationParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        /// <summary>Reads a query such as "?a=1&amp;b=x" (leading '?' optional); values stay strings.</summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrEmpty(query))
                return;
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var cut = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(cut < 0 ? pair : pair.Substring(0, cut));
                var value = cut < 0 ? null : Uri.UnescapeDataString(pair.Substring(cut + 1).Replace('+', ' '));
                Add(key, value);
            }
        }

        public int Count => _entries.Count;

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        /// <summary>The first value under <paramref name="key"/> as T; a missing key or a null value gives default(T).</summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries)
                if (entry.Key == key)
                    return Convert<T>(entry.Value);
            return default;
        }

        /// <summary>Assignable values as they are; enums from a name or a number; other IConvertible values through Convert.ChangeType.</summary>
        private static T Convert<T>(object value)
        {
            if (value == null)
                return default;
            if (value is T same)
                return same;
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                if (value is string name)
                    return (T)Enum.Parse(target, name, true);
                return (T)Enum.ToObject(target, value);
            }
            if (value is IConvertible)
                return (T)System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            throw new InvalidCastException($"The navigation parameter of type {value.GetType().FullName} cannot be read as {typeof(T).FullName}.");
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
