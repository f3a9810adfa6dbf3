namespace EltaTo.Revit.Extentions.Utilities
{
    public static class FileNameUtils
    {
        /// <summary>
        /// Whether the name can stand as a file name (see EltaTo.Utilities.FileUtils.FileNameUtils);
        /// device names such as CON or NUL are refused unless checkReservedNames is false.
        /// </summary>
        public static bool IsFileNameValid(this string fileName, bool checkReservedNames = true)
        {
            return EltaTo.Utilities.FileUtils.FileNameUtils.IsFileNameValid(fileName, checkReservedNames);
        }
    }
}
