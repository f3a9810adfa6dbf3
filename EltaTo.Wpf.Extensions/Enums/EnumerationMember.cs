namespace EltaTo.Wpf.Extensions.Enums
{
    /// <summary>
    /// One value of an enumeration with the text shown for it in lists.
    /// </summary>
    public class EnumerationMember
    {
        public string Description { get; set; }

        public object Value { get; set; }
    }
}
