using System;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.GravityPoint;

namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    /// <summary>
    /// The texts of the gravity point failures.
    /// </summary>
    public static class GravityPointErrorLoger
    {
        /// <summary>
        /// Why the gravity point could not be found: the element that failed (when it is another
        /// than the main element), what it lacks and the text logged for it.
        /// </summary>
        public static string GetMessage(Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData> error, Element mainElement)
        {
            if (error == null)
            {
                return string.Empty;
            }
            var text = Localization.GetString("messageGravityPointMissing" + error.Item3, error.Item3.ToString());
            if (error.Item1 != null && error.Item1 != mainElement?.Id)
            {
                text = error.Item1 + ": " + text;
            }
            if (!string.IsNullOrWhiteSpace(error.Item4?.Message))
            {
                text += " " + error.Item4.Message;
            }
            return text;
        }
    }
}
