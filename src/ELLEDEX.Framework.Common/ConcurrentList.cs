using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ELLEDEX.Framework.Common
{
    /// <summary>
    /// Thread-safe collection of values identified by a key.
    /// </summary>
    public class ConcurrentList<TKey, TValue>
    {
        #region Fields

        private readonly ConcurrentDictionary<TKey, TValue> items = new ConcurrentDictionary<TKey, TValue>();

        #endregion Fields

        #region C'tor

        public ConcurrentList()
        {
        }

        #endregion C'tor

        #region Properties

        /// <summary>
        /// Gets or sets the value with the given key.
        /// </summary>
        /// <param name="key">The key of the value.</param>
        public TValue this[TKey key]
        {
            get
            {
                return items[key];
            }
            set
            {
                items[key] = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Returns whether the list contains the given key.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        public bool ContainsKey(TKey key)
        {
            return items.ContainsKey(key);
        }

        /// <summary>
        /// Returns the value with the given key, or the default value when the key is not in the list.
        /// </summary>
        /// <param name="key">The key of the value.</param>
        public TValue GetValueSafely(TKey key)
        {
            TValue value;
            return items.TryGetValue(key, out value) ? value : default(TValue);
        }

        /// <summary>
        /// Returns a snapshot of the keys in the list.
        /// </summary>
        public List<TKey> GetKeys()
        {
            return new List<TKey>(items.Keys);
        }

        /// <summary>
        /// Removes all the keys and values from the list.
        /// </summary>
        public void Clear()
        {
            items.Clear();
        }
    }
}
