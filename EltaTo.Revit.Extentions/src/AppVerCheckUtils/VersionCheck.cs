/*
 * Checks whether a newer build of an installed package is available and supplies a localized
 * caption for the update command. IsUpdateRequiredForCurrentBuild fetches a response body through
 * PostRequestAndGerResponseString, which reads what PostRequestAndGetResponse returns. It then
 * deserializes that XML into AppDescription and compares its Version with the running version.
 * IsUpdateRequiredForCurrentBuild catches everything, so callers see only true or false. Its
 * updateUrl argument is written only when a newer version is found.
 */
using System;
using System.IO;
using System.Net;
using System.Security.AccessControl;
using System.Web;
using System.Xml.Serialization;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.Extentions.AppVerCheckUtils
{
    public class VersionCheck
    {
        /// <summary>
        /// With one installed component this returns the plain commandUpdate text. With two or more
        /// it formats the commandUpdatePackage text with packageName in its placeholder.
        /// </summary>
        public static string GetUpdateFunctionName(int installedComponentsCount, string packageName)
        {
            string updatePackageText = Ac.Mui.Localization.GetString("commandUpdate");
            if (installedComponentsCount > 1)
            {
                updatePackageText = string.Format(Ac.Mui.Localization.GetString("commandUpdatePackage"), packageName);
            }
            return updatePackageText;

        }
        /// <returns>true if update is available, false if it is curent version</returns>
        public static bool IsUpdateRequiredForCurrentBuild(string appShortName, ref string updateUrl, string CurrentPackage, int currentPackageVersionMinor, int currentPackagePackageDefinitionVersionMajor, int currentPackagePackageVersionBuild)
        {
            // Stays false for a blank short name, an empty response, unreadable XML or versions,
            // an equal or newer installed build, and any exception.
            bool ret = false;
            try
            {
                string responseXml = "";
                if (!String.IsNullOrWhiteSpace(appShortName))
                {
                    // The path ends with the URL-path-encoded short name, then the text "20"
                    // joined to the major version as a string, not added to it, so major 5 yields
                    // the segment 205.
                    responseXml = VersionCheck.PostRequestAndGerResponseString($@"http://api.updates.example/v1/products/dock/{HttpUtility.UrlPathEncode(appShortName)}/{("20" + currentPackagePackageDefinitionVersionMajor.ToString())}");

                    if (!String.IsNullOrWhiteSpace(responseXml))
                    {
                        AppDescription aDescription = Serializer.DeserializeXml(responseXml, typeof(AppDescription), true) as AppDescription;
                        if (aDescription != null)
                        {
                            // Rebuilds the running version as major.minor.build.0, so major 5,
                            // minor 1 and build 3 give 5.1.3.0.
                            var runningVersion = currentPackagePackageDefinitionVersionMajor.ToString() + "." + currentPackageVersionMinor.ToString() + "." + currentPackagePackageVersionBuild.ToString() + ".0";
                            Version installedVersion = null;
                            Version latestVersion = null;

                            if (Version.TryParse(runningVersion, out installedVersion) && Version.TryParse(aDescription.Version, out latestVersion))
                            {
                                var r = installedVersion.CompareTo(latestVersion);
                                // Only a strictly lower installed version copies InstallerUrl into
                                // updateUrl. If either version fails to parse, updateUrl keeps the
                                // caller's value.
                                if (r < 0)
                                {
                                    updateUrl = aDescription.InstallerUrl;
                                    ret = true;
                                }
                                else
                                {
                                    ret = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    return ret;
                }


            }
            catch
            {
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Returns the whole response body as text. Returns an empty string when the response is
        /// null or when requesting or reading throws, for example on an HTTP error status.
        /// </summary>
        public static string PostRequestAndGerResponseString(string url)
        {
            try
            {
                HttpWebResponse response = VersionCheck.PostRequestAndGetResponse(url);
                var strResp = string.Empty;
                if (response != null)
                {
                    using (response)
                    {
                        Stream objStream = response.GetResponseStream();
                        StreamReader objReader = new StreamReader(objStream);
                        strResp = objReader.ReadToEnd();
                        objReader.Close();
                        objStream.Close();
                    }
                }
                return strResp;
            }
            catch { }
            return "";

        }
        /// <summary>
        /// Issues a GET and lets request errors, including non-success status codes, propagate. The
        /// caller owns the returned response and must dispose it.
        /// </summary>
        public static HttpWebResponse PostRequestAndGetResponse(string storeUrl)
        {
            HttpWebRequest request;
            request = (HttpWebRequest)(HttpWebRequest.Create(storeUrl));
            try
            {
                // Wraps the default proxy's address for this URL in a new WebProxy that uses the
                // current user's network credentials. Any failure here is swallowed and the
                // request keeps its own proxy setting.
                if (!object.Equals(WebRequest.DefaultWebProxy.GetProxy(new Uri(storeUrl)), storeUrl))
                {
                    WebProxy proxy = new WebProxy(WebRequest.DefaultWebProxy.GetProxy(new Uri(storeUrl)), false);
                    proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    request.Proxy = proxy;
                }
            }
            catch
            {
            }

            request.Method = "GET";

            return (HttpWebResponse)request.GetResponse();


        }
    }

    /// <summary>
    /// Maps the response XML: a root with no namespace whose Version and InstallerUrl are child
    /// elements and whose AppGUID and AppName are attributes. The update check reads only Version
    /// and InstallerUrl.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "",
    IsNullable = false)]
    public class AppDescription
    {

        private string versionField;

        private string installerUrlField;

        private string appGUIDField;

        private string appNameField;

        public string Version
        {
            get
            {
                return versionField;
            }
            set
            {
                versionField = value;
            }
        }

        public string InstallerUrl
        {
            get
            {
                return installerUrlField;
            }
            set
            {
                installerUrlField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AppGUID
        {
            get
            {
                return appGUIDField;
            }
            set
            {
                appGUIDField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AppName
        {
            get
            {
                return appNameField;
            }
            set
            {
                appNameField = value;
            }
        }
    }
}
