/*
 * Holds one row of string values keyed by column name, and a lookup for a missing column returns
 * null instead of throwing. Reads go through GetValue, which can ignore case by scanning every
 * entry, and writes go through SetValue, which adds or replaces. The indexer routes to both, so
 * row["X"] and GetValue("X") always agree.
 */
using System.Collections.Generic;


namespace PLM.IXMEBEX.Utility
{
    public class DbRow
    {
        // members
        public Dictionary<string, string> AttributesList = new Dictionary<string, string>();

        // methods
        public string GetValue(string key)
        {
            string value;

            // TryGetValue avoids the KeyNotFoundException that the dictionary indexer would throw,
            // but a null key still throws ArgumentNullException.
            if (AttributesList.TryGetValue(key, out value))
            {
                return value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// With caseSensitive false the column name is matched ignoring case; a missing column
        /// gives null either way.
        /// </summary>
        public string GetValue(string key, bool caseSensitive)
        {
            if (caseSensitive)
            {
                return GetValue(key);
            }

            // This is a linear scan, not a hashed lookup. If two keys differ only in case,
            // whichever the dictionary enumerates first wins.
            foreach (KeyValuePair<string, string> attribute in AttributesList)
            {
                if (string.Compare(attribute.Key, key, true) == 0)
                {
                    return attribute.Value;
                }
            }
            return null;
        }

        public void SetValue(string key, string value)
        {
            // Setting the same key twice keeps only the last value, and the row never holds
            // duplicate column names.
            if (AttributesList.ContainsKey(key))
            {
                AttributesList[key] = value;
            }
            else
            {
                AttributesList.Add(key, value);
            }
        }


        public string this[string key]
        {
            get { return GetValue(key); }
            set { SetValue(key, value);}
        }
    }
}
