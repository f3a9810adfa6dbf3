/*
 * Holds process-wide named settings as AppDomain data. SetValue and GetValue are the only calls
 * that touch storage. Most other members wrap one fixed key, and reads fall back to a default when
 * the key is unset. InitAppDomain stores the language, the help link and the folder names that
 * ApplicationData reads, and the Is… checks compare those folder names against fixed codes. Errors
 * are swallowed throughout, so a failure shows up as a default value rather than an exception.
 */
using Ac.Gui.Controls;
using Ac.Mui;
using Ac.Products;
using EltaTo.ProgressBar;
using System;

namespace EltaTo.Utilities.AppDomainUtils
{
    /// <summary>
    /// This class is for Set and Get "Global Variables" (via the current AppDomain) between objects in the current app.
    /// </summary>
    public class ConfigAppDomain
    {

        /// <summary>
        /// These keys are public static fields that are not readonly, so assigning one changes the
        /// key that later reads and writes use.
        /// </summary>
        public static string DesiredLanguageDomainKey = "SmartDockDesiredLanguage";
        public static string SmartDockVendorPanelNameDomainKey = "SmartDockVendorPanelName";

        public static string SmartDockVendorDomainKey = "SmartDockVendorDomainValue";

        /// <summary>
        /// Reads LibraryPathFull, a different key from the LibraryPath key that
        /// SetComponentLibaryPath writes.
        /// </summary>
        public static string GetComponentLibaryPathToMetricOrImperial()
        {
            // The default "" does not apply here, so ToString never sees null.
            return GetValue("PelreLiaRevitBidExtentionsG51.LibraryPathFull", "").ToString();
        }



        public static void SetComponentLibaryPath(string path)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentionsG51.LibraryPath", path);
            }
            catch
            {
            }
        }

        public static string GetComponentLibaryPath()
        {
            // Pairs with SetComponentLibaryPath and returns "" when that key is unset.
            return GetValue("PelreLiaRevitBidExtentionsG51.LibraryPath", "").ToString();
        }
        public static void SetComponentLibaryPathDomain(string path)
        {
            try
            {
                SetValue("EltaTo.Domain.LibraryPath", path);
            }
            catch
            { }
        }

        public static string GetComponentLibaryPathDomain()
        {
            try
            {
                return GetValue("EltaTo.Domain.LibraryPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }


        public static string GetComponentDataFolderPathDomain()
        {
            try
            {
                // Returns "" when the key is unset.
                return GetValue("Ac.Domain.DataFolderPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Values live in AppDomain data, so every add-in in the same process shares them by key.
        /// All failures are swallowed.
        /// </summary>
        public static void SetValue(string code, string value)
        {
            try
            {
                // Storing null makes later GetValue calls for this key return their default.
                AppDomain.CurrentDomain.SetData(code, value);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns defaulValue when the key is unset or the read throws. A non-string value comes
        /// back via ToString.
        /// </summary>
        public static string GetValue(string code, string defaulValue = "")
        {
            try
            {
                object value = null;
                value = AppDomain.CurrentDomain.GetData(code);
                // GetData returns null for a key that was never set, and null selects the default.
                if (value != null)
                {
                    return value.ToString();
                }
                else
                {
                    return defaulValue;
                }
            }
            catch
            {
            }
            return defaulValue;
        }

        public static bool IsSmartDocumentation()
        {
            // Exact, case-sensitive comparison.
            if (ConfigAppDomain.GetValue("ApplicationData_SubProductG51", "") == "DOCUMENTATION")
            {
                return true;
            }
            if (ConfigAppDomain.GetValue("ApplicationData_SubProductG51CLT", "") == "DOCUMENTATION")
            {
                return true;
            }

            return false;
        }
        
        public static bool IsWoodFramingClt()
        {
            // Example: sub-product "OAK" returns true, while "oak" or " OAK" does not.
            if (ConfigAppDomain.GetValue("ApplicationData_SubProductG51", "") == "CLT" ||
                ConfigAppDomain.GetValue("ApplicationData_SubProductG51", "") == "OAK")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ApplicationData.GetFileName uses this check to switch to the static-folder key.
        /// </summary>
        public static bool IsWoodFramingCltOrSmartDocumentation()
        {
            if (IsWoodFramingClt())
            {
                return true;
            }
            if (IsSmartDocumentation())
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Sets language, help address and folder names, and clears the active function. An
        /// exception stops the remaining steps silently.
        /// </summary>
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductG51, string ApplicationData_SubProductG51, string HelpURL)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentionsG51.LocalizationLanguage", LocalizationLanguage);
                SetValue("PelreLiaRevitBidExtentionsG51.HelpURL", HelpURL);
                // These two keys hold the folder names that ApplicationData builds its paths from.
                SetValue("ApplicationData_ProductG51", ApplicationData_ProductG51);
                SetValue("ApplicationData_SubProductG51", ApplicationData_SubProductG51);
                // SetValue swallows its own errors, so only this call can end the sequence early,
                // leaving ActiveFunction unchanged.
                Progress.HideCancelButton();
                SetValue("PelreLiaRevitBidExtentionsG51.ActiveFunction", "");
            }
            catch (Exception)
            {
            }
        }
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductG51, string ApplicationData_SubProductG51, string HelpURL, string ComponentDisplayName)
        {
            InitAppDomain(LocalizationLanguage, ApplicationData_ProductG51, ApplicationData_SubProductG51, HelpURL);
            // The display name is stored even if the setup above stopped early, since the inner
            // method catches its own errors.
            SetComponentDisplayName(ComponentDisplayName);
        }

        public static void SetComponentDisplayName(string ComponentDisplayName)
        {
            SetValue("PelreLiaRevitBidExtentionsG51.ComponentDisplayName", ComponentDisplayName);
        }
        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentionsG51.ComponentName", componentName);
        }

        public static string GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentionsG51.ComponentDisplayName", "").ToString();

        }

        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentionsG51.ActiveFunction", value);
        }
        public static string GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentionsG51.ActiveFunction", "").ToString();

        }

        public static string GetComponentName()
        {
            // Falls back to "tools4revit" when no component name has been set.
            return GetValue("PelreLiaRevitBidExtentionsG51.ComponentName", "tools4revit").ToString();
        }

        public static void SetDisplayVersion(string displayVersion)
        {
            SetValue("PelreLiaRevitBidExtentionsG51.DisplayVersion", displayVersion);
        }


        public static string GetDisplayVersion()
        {
            return GetValue("PelreLiaRevitBidExtentionsG51.DisplayVersion", "").ToString();
        }

        public static void SetComponentProgramDataForlder(string programDataForlder)
        {
            SetValue("PelreLiaRevitBidExtentionsG51.ProgramDataForlder", programDataForlder);
        }

        public static string GetComponentProgramDataForlder()
        {
            return GetValue("PelreLiaRevitBidExtentionsG51.ProgramDataForlder", "").ToString();
        }



        public static void ShowHelp()
        {
            try
            {
                string htmlHelpPath = GetHelpUrl();
                // GetHelpUrl defaults to "", so null only appears if the default passed is null;
                // an empty string still reaches OpenLink.
                if (htmlHelpPath != null)
                {
                    HttpLinkLauncher.OpenLink(htmlHelpPath);
                }
            }
            catch (Exception)
            {
            }

        }

        public static string GetHelpUrl(string defaultValue = "")
        {
            return GetValue("PelreLiaRevitBidExtentionsG51.HelpURL", defaultValue);
        }


        public static void SetComponentLibraryUnitType(string unitType)
        {
            try
            {
                ConfigAppDomain.SetValue("Ac.RevitTRME.Extentions.LibraryUnitType", unitType);
            }
            catch
            {
            }
        }

        public static string GetComponentLibraryUnitType()
        {
            try
            {
                return GetValue("Ac.RevitTRME.Extentions.LibraryUnitType", "");
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Looks up the "&lt;AppGuid&gt;HelpUrl" key. Returns empty when the parameter or value is
        /// missing, or when the lookup fails.
        /// </summary>
        public static string GetHelpAdress(Component component)
        {
            try
            {
                // A null component or a null Parameters list throws here, and the catch turns that
                // into an empty result.
                Parameter appGuidParameter = component.Parameters.Find(x => x.Key == "AppGuid");
                if ((appGuidParameter != null) && (!string.IsNullOrWhiteSpace(appGuidParameter.Value)))
                {
                    string validationUrl
                            = GetValue(appGuidParameter.Value + "HelpUrl", "");
                    if (!string.IsNullOrWhiteSpace((validationUrl)))
                    {
                        return validationUrl;
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        public static void SetDesiredLanguage(string twoLetterIsoLanguage)
        {
            // Blank input is stored as "en".
            if (string.IsNullOrWhiteSpace(twoLetterIsoLanguage))
            {
                twoLetterIsoLanguage = "en";
            }
            ConfigAppDomain.SetValue(DesiredLanguageDomainKey, twoLetterIsoLanguage);
        }

        public static string GetDesiredLanguage(string defaultValue = "en")
        {
            // Values written through SetDesiredLanguage are never blank, so the default applies
            // only when no language was stored.
            return ConfigAppDomain.GetValue(DesiredLanguageDomainKey, defaultValue);
        }

        public static string GetDockVendorDomainValue(string defaultValue)
        {
            // The caller supplies the default; an unset key returns it unchanged.
            return ConfigAppDomain.GetValue(SmartDockVendorDomainKey, defaultValue);
        }

        public static string GetPanelNameBySmartDock()
        {
            // "TOOLS 4 BIM" is used when no panel name has been set.
            return ConfigAppDomain.GetValue(SmartDockVendorPanelNameDomainKey, "TOOLS 4 BIM");
        }
    }
}
