namespace EltaTo.Common.DTO
{
    /// <summary>
    /// A saved choice of an entry (a parameter, ...): its unique id, by which it is found again
    /// when the settings are read back, and its name as it was shown.
    /// </summary>
    public class EntryGuidAndName
    {
        public string Guid { get; set; }

        public string Name { get; set; }
    }
}
