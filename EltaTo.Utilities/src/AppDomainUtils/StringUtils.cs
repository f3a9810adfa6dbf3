namespace EltaTo.Utilities.AppDomainUtils
{
    /// <summary>
    /// String helpers for the application data paths.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Drops the angle brackets that names such as "&lt;default&gt;" carry, which a file name
        /// cannot hold.
        /// </summary>
        public static string PrepareFileName(string fileName)
        {
            return fileName.Replace("<", "").Replace(">", "");
        }
    }
}
