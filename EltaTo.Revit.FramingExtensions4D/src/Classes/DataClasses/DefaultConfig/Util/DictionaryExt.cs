/*
 * Adds an in-place RemoveAll to dictionaries that deletes every entry whose key and value match a
 * predicate.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class DictionaryExt {
        public static void RemoveAll<K, V>(this IDictionary<K, V> dict, Func<K, V, bool> predicate) {
            // ToArray snapshots the keys, so removing entries does not disturb the enumeration.
            // Each remaining key's value is looked up just before the predicate runs on it.
            foreach (var key in dict.Keys.ToArray().Where(key => predicate(key, dict[key]))) {
                dict.Remove(key);
            }
        }
    }
}
