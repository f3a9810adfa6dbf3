/*
 * Searches Revit's loaded external applications for one that implements
 * IManageableExternalApplication<T> and whose manager's controlled application has the same active
 * add-in GUID as the given UIApplication. The first match ends the search, and null is returned
 * when none matches.
 */
using EltaTo.Common.ExternalApplication;

namespace EltaTo.Revit.Extentions.UI.Extension
{
    public static class UIApplicationExt
    {
        public static IManageableExternalApplication<T> GetExternalApplicationManager<T>(this Autodesk.Revit.UI.UIApplication uIApplication)
        {
            IManageableExternalApplication<T> unApp = null;
            Autodesk.Revit.DB.AddInId addInId = uIApplication?.ActiveAddInId;
            foreach (object openApp in uIApplication.LoadedApplications)
            {
                if (openApp is IManageableExternalApplication<T> onApp)
                {
                    if (onApp.ExternalApplicationManager.UIControlledApplication.ActiveAddInId.GetGUID().Equals(addInId.GetGUID()))
                    {
                        unApp = onApp;
                        break;
                    }
                }
            }
            return unApp;
        }
    }
}
