namespace EltaTo.Global
{
    /// <summary>
    /// What a configuration window lets the user do: Read hides OK too, ReadOnly keeps OK, Edit
    /// allows saving the current configuration only.
    /// </summary>
    public enum FormState
    {
        Read,
        ReadOnly,
        Edit
    }
}
