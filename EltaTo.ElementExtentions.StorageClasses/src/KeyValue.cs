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

    /// <summary>
    /// The key, for the lists that select an item by it.
    /// </summary>
    public string KeyPROP => Key;

    /// <summary>
    /// A mark a drop-down list keeps with the item.
    /// </summary>
    public string Tag { get; set; }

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

    /// <summary>
    /// Sets the value under the key: the item of that key takes the value, or a new item is
    /// added; a null list is made first.
    /// </summary>
    public static void AddItem(ref List<KeyValue> list, string key, string value)
    {
        if (list == null)
            list = new List<KeyValue>();

        var item = list.FirstOrDefault(x => x != null && x.Key == key);
        if (item == null)
            list.Add(new KeyValue(key, value));
        else
            item.Value = value;
    }

    /// <summary>
    /// True when the value under the key reads as true ("True" in any case); false when the list
    /// or the key is missing.
    /// </summary>
    public static bool GetItemValueAsBoolean(List<KeyValue> list, string key)
    {
        var item = list?.FirstOrDefault(x => x != null && x.Key == key);
        return item != null && bool.TryParse(item.Value, out bool value) && value;
    }
}
