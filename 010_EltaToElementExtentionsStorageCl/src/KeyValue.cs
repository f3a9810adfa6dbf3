using System.Collections.Generic;
using System.Linq;

namespace EltaTo.ElementExtentions.StorageClasses;

/// <summary>
/// A key and its value, as a filter or a setting keeps them (and writes them to its file).
/// </summary>
public class KeyValue
{
    public string Key { get; set; }

    public string Value { get; set; }

    public KeyValue()
    {
    }

    public KeyValue(string key, string value)
    {
        Key = key;
        Value = value;
    }

    /// <summary>
    /// A copy of the list with copies of its items; null for a null list.
    /// </summary>
    public static List<KeyValue> Clone(List<KeyValue> list)
    {
        return list?.Select(x => x == null ? null : new KeyValue(x.Key, x.Value)).ToList();
    }
}
