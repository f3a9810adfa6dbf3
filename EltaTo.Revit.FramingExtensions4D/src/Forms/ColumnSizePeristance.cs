namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The column sizes of the workshop lists of the main window, stored as XML between sessions.
    /// </summary>
    public class ColumnSizePeristance
    {
        /// <summary>
        /// Null when the file is missing or unreadable.
        /// </summary>
        public static ColumnSizePeristance Get(string fileName)
        {
            try
            {
                return EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(ColumnSizePeristance), fileName) as ColumnSizePeristance;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Write errors are swallowed, so a failed save only loses the sizes.
        /// </summary>
        public void Pesisit(string fileName)
        {
            try
            {
                EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
            }
            catch
            {
            }
        }
    }
}
