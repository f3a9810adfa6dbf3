using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Settings kept by key as XML text, so any value the framing steps attach to a segment,
    /// plane or split is stored with the frame and read back in its own type.
    /// </summary>
    public class AdditionalSerializableSettingsBase
    {
        public SerializableDictionary<string, string> SerializedSettings { get; set; } = new SerializableDictionary<string, string>();

        public void SetSerializedSetting<T>(string key, T value)
        {
            SerializedSettings ??= new SerializableDictionary<string, string>();
            SerializedSettings[key] = Serializer.SerializeXml(value);
        }

        public void RemoveSerializedSetting(string key) => SerializedSettings?.Remove(key);

        /// <summary>
        /// False, with the default value, where the key is missing or its text is not of the type.
        /// </summary>
        public bool GetSerializedSetting<T>(string key, out T value)
        {
            value = default;
            if (key == null || SerializedSettings == null || !SerializedSettings.TryGetValue(key, out string xml))
            {
                return false;
            }

            try
            {
                value = (T)Serializer.DeserializeXml(xml, typeof(T), true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public T GetSerializedSetting<T>(string key)
        {
            GetSerializedSetting(key, out T value);
            return value;
        }
    }
}
