namespace EltaTo.Repository.Data.Xml.Interfaces
{
    /// <summary>
    /// Reads and writes one item in one XML file.
    /// </summary>
    public interface IXmlReader<T>
    {
        T DeserializeItem();
        bool SerializeItem(T item);
    }
}
