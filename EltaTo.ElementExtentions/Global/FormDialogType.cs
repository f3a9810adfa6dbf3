namespace EltaTo.Global
{
    /// <summary>
    /// How a form that changes the model is shown: Modal forms run their changes in the calling
    /// command's context, External forms open their own transactions through the document holder.
    /// </summary>
    public enum FormDialogType
    {
        Modal,
        External
    }
}
