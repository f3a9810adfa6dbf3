namespace EltaTo.Common.Events
{
    /// <summary>
    /// A validation error of a view model's property, as published to the window that shows it;
    /// without content it names the property whose error is gone.
    /// </summary>
    public class ViewModelError
    {
        public ViewModelError(string propertyPath, string errorContent = null)
        {
            PropertyPath = propertyPath;
            ErrorContent = errorContent;
        }

        public string PropertyPath { get; }

        public string ErrorContent { get; }
    }
}
