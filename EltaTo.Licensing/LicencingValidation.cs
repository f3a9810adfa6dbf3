using System;
using Ac.Mui;
using Autodesk.Revit.UI;

namespace EltaTo.Licensing
{
    /// <summary>
    /// Starts a command's work only when its licence check passes.
    /// </summary>
    public static class LicencingValidation
    {
        /// <summary>
        /// Runs <paramref name="start"/> when <paramref name="checkLicence"/> grants the licence;
        /// otherwise tells the user that the command has no licence and runs nothing.
        /// </summary>
        public static void StartIfValid(Action start, Func<bool> checkLicence)
        {
            if (!checkLicence())
            {
                TaskDialog.Show(Localization.GetString("licenceTitle", "Licence"),
                    Localization.GetString("licenceNotValid", "No valid licence was found for this product: the command does not run."));
                return;
            }

            start();
        }
    }
}
