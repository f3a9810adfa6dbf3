/*
 * Runs the load-families dialog in Revit. It commits any transaction the caller left open and
 * makes sure a local library folder exists for the current Revit version and unit system. It then
 * builds the rows from the server catalog list, local subfolders and saved custom folders, and
 * shows LoadFamiliesWindow. On OK it saves the custom folders and overwrite flag, downloads the
 * catalogs ticked for web into their local folders, and loads each selected folder inside its own
 * start and commit of the shared transaction. A failure in one folder rolls back that folder only,
 * and the loop goes on with the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Ac.Mui;
using EltaTo.CommonControls.UI.Progress;
using EltaTo.ElementExtentions;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class LoadFramingTypesFromLibraryService
    {
        /// <summary>
        /// Base URL of the catalog service. The list query adds version and units parameters; a
        /// catalog's file list is fetched by appending its bucket id.
        /// </summary>
        private readonly string _familiesUrl;
        /// <summary>
        /// Shared with the caller and restarted once per loaded folder; Transaction.Start throws on
        /// a transaction that is already started, which is why an open one is committed first.
        /// </summary>
        private readonly Transaction _transaction;
        private readonly UIApplication _uiApp;
        private readonly Uri _icon;
        /// <summary>
        /// Created on the first download and reused for the catalogs that follow.
        /// </summary>
        private IProgressReportService _progressDialogService;

        public LoadFramingTypesFromLibraryService(UIApplication uiApp, Transaction transaction, string familiesUrl, Uri iconUrl)
        {
            _uiApp = uiApp;
            _transaction = transaction;
            _familiesUrl = familiesUrl;
            _icon = iconUrl;
        }

        public Result LoadFamiliesFromLibrary()
        {
            try
            {
                // Committing here leaves the transaction not started, so each per-folder Start
                // below can run.
                if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                {
                    _transaction.Commit();
                    _transaction.GetFailureHandlingOptions();
                }
            }
            catch (Exception)
            {
                _transaction.RollBack();
            }

            var document = _uiApp.ActiveUIDocument.Document;
            var wrongLibraryInfoMassage = string.Format(Localization.GetString("msgNoFamiliesInLibrary"), "");

            var pathToFamiyLibraryDatabase = GetPathToFamiyLibraryDatabase();

                

            if (!Directory.Exists(pathToFamiyLibraryDatabase))Directory.CreateDirectory(pathToFamiyLibraryDatabase);

            if (Directory.Exists(pathToFamiyLibraryDatabase))
            {
                var result = GetLoadFamiliesViewModel(pathToFamiyLibraryDatabase);

                var loadFamiliesWindow = new LoadFamiliesWindow();
                result.OkCommand = new RelayCommand(x =>
                {
                    loadFamiliesWindow.DialogResult = true;
                    loadFamiliesWindow.Close();
                });
                loadFamiliesWindow.DataContext = result;
                loadFamiliesWindow.Width = 400;
                loadFamiliesWindow.Height = 550;
                loadFamiliesWindow.MinWidth = 400;
                loadFamiliesWindow.MinHeight = 500;
                loadFamiliesWindow.Title = Localization.GetString("globalCaptionLoadFamilies");
                if (_icon != null)
                {
                    loadFamiliesWindow.Icon = new System.Windows.Media.Imaging.BitmapImage(_icon);
                }

                EltaTo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(loadFamiliesWindow,
                    "LoadFamilyTypesWindowSettings.xml", true, true);
                // OkCommand sets DialogResult to true before closing; any other result skips all
                // loading and the method returns Result.Cancelled.
                if (loadFamiliesWindow.ShowDialog() == true)
                {
                    // Saved before any loading, so the choices are kept even if every load fails.
                    var model = new LoadFramingTypesFromLibraryModel(result.CustomItems.Items, result.OverwriteParameters);
                    model.Persist();

                    // Only rows ticked in one of the two columns are processed; a web tick
                    // downloads first, and both kinds then load the same local folder.
                    foreach (var libraryItem in result.Items.Items.Where(x => x.IsSelectedWebLoad || x.IsSelectedLoad))
                    {
                        try
                        {
                            // The folder is named after the catalog's display name; a name such as
                            // "../x" would resolve outside the library root, so IsInsideFolder
                            // makes the loop skip it.
                            var libraryFolder = $"{pathToFamiyLibraryDatabase}/{libraryItem.DisplayName}";
                            if (!IsInsideFolder(pathToFamiyLibraryDatabase, libraryFolder))
                            {
                                continue;
                            }

                            if (libraryItem.IsSelectedWebLoad)
                            {
                                // When the file-list request fails, GetWebResponseList returns an
                                // empty list, nothing is downloaded, and the folder is still
                                // loaded with whatever it already holds.
                                DownloadRfaFiles(libraryFolder,
                                     GetWebResponseList($"{_familiesUrl}/{libraryItem.BucketId}")
                                );
                            }

                            _transaction.Start();
                            // Web catalogs load top-level files only, while custom folders below
                            // use AllDirectories and so include their subfolders.
                            document.LoadAllRfaFromLibrary(libraryFolder, true,
                                            wrongLibraryInfoMassage, ConfigAppDomain.GetComponentDisplayName(), true, SearchOption.TopDirectoryOnly,
                                            result.OverwriteParameters, true, false);

                            _transaction.Commit();

                        }
                        catch
                        {
                            // Rollback only while still started, because the failure may have come
                            // after Commit or from Start itself.
                            if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                            {
                                _transaction.RollBack();
                            }
                            continue;
                        }
                    }
                    // Custom rows have only the PC column; each row's Item is passed as the folder
                    // to load.
                    foreach (var librariesCustomItem in result.CustomItems.Items.Where(x => x.IsSelectedLoad))
                    {
                        try
                        {
                            _transaction.Start();
                            document.LoadAllRfaFromLibrary(librariesCustomItem.Item, true,
                                wrongLibraryInfoMassage, ConfigAppDomain.GetComponentDisplayName(), true, SearchOption.AllDirectories,
                                result.OverwriteParameters, true, false);

                            _transaction.Commit();

                        }
                        catch
                        {
                            if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                            {
                                _transaction.RollBack();
                            }
                            continue;
                        }
                    }
                    return Result.Succeeded;
                }
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Builds the dialog rows. It adds one row per named server catalog, then one per local
        /// subfolder the server did not list, then the saved custom folders. Example: server lists
        /// A and B, local folders are A and C. A gets both columns enabled, B only the web column
        /// (IsLoadReadOnly true, nothing local to load), and C only the PC column
        /// (IsLoadFromWebReadOnly true, no bucket id). Server rows carry the catalog name as Item,
        /// local-only rows the full path; the load loop builds folders from DisplayName.
        /// </summary>
        public MultiSelcectModelWithImage<string> GetLoadFamiliesViewModel(string pathToFamiyLibraryDatabase)
        {
            var result = new MultiSelcectModelWithImage<string>()
            {
                Items = new MultiSelectItemsWithColumnCaptions<string>()
                {
                    DisplayColumnCaption = Localization.GetString("globalCaptionCatalogName"),
                    SelectWebColumnCaption = Localization.GetString("globalCaptionLoadFromWeb"),
                    SelectColumnCaption = Localization.GetString("globalCaptionLoadFromPc"),
                }
            };
            // The unit system is sent lower-cased, for example units=metric for the METRIC display
            // unit system.
            var serverResponse = GetWebResponseList($"{_familiesUrl}?version={_uiApp.Application.VersionNumber}&units={_uiApp.ActiveUIDocument.Document.DisplayUnitSystem.ToString().ToLower()}");
            var remoteFolders = new string[0];
            if (Directory.Exists(pathToFamiyLibraryDatabase))
            {
                remoteFolders = Directory.GetDirectories(pathToFamiyLibraryDatabase);
            }

            // Entries without a non-blank name are dropped; matching to local folders compares
            // folder names exactly and is case-sensitive.
            foreach (var item in serverResponse.Where(x => !string.IsNullOrWhiteSpace((string)x["name"])))
            {
                string itemName = (string)item["name"];
                string bucketId = (string)item["_id"];
                if (remoteFolders.Any(w => Path.GetFileName(w) == itemName))
                {
                    result.Items.Items.Add(new MultiSelectItemModel<string>(
                        false, false, false,
                        false, itemName, itemName
                        ,bucketId));
                }
                else
                {
                    result.Items.Items.Add(new MultiSelectItemModel<string>(
                        false, true,
                        false, false, itemName, itemName
                        ,bucketId));

                }
            }

            foreach (var item in remoteFolders)
            {
                if (!result.Items.Items.Any(a => a.DisplayName == Path.GetFileName(item)))
                {
                    result.Items.Items.Add(new MultiSelectItemModel<string>(
                        false, false,
                        false, true, Path.GetFileName(item), item
                      ));
                }
            }

            // Saved settings replace the custom rows and the overwrite flag only when present; a
            // null CustomPaths keeps the model's own list.
            var persisted = LoadFramingTypesFromLibraryModel.GetPersisted();

            if (persisted != null)
            {
                if (persisted.CustomPaths != null)
                {
                    result.CustomItems.Items = persisted.CustomPaths;
                }

                result.OverwriteParameters = persisted.OverwriteParameters;
            }

            // When no row has a non-empty path, blank rows are removed and one new blank row with
            // a Browse caption is added, so the list always shows a slot to fill. For example, a
            // saved list holding one empty path ends with exactly one fresh blank row.
            if (!result.CustomItems.Items.Any() ||
                !result.CustomItems.Items.Any(i=>!string.IsNullOrEmpty(i.Item)))
            {
                result.CustomItems.Items.RemoveAll(i=>string.IsNullOrEmpty(i.Item));
                result.CustomItems.DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogNameEmpty");
                result.CustomItems.Items.Add(new MultiSelectItemWithBrowseCommandModel
                {
                    Item = "",
                    DisplayName = "",
                    DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogNameEmpty"),
                    SelectColumnCaption = Localization.GetString("buttonBrowse"),
                });
            }
            else
            {
                // The caption is copied onto every row so each row shows the same heading as the
                // list.
                result.CustomItems.DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogName");
                foreach (var i in result.CustomItems.Items)
                {
                    i.DisplayColumnCaption = result.CustomItems.DisplayColumnCaption;
                }
            }
            return result;
        }

        private string GetPathToFamiyLibraryDatabase()
        {
            // Gives <app data tool folder>/<version number>/<unit system>, with the unit system in
            // its enum spelling such as METRIC, not lower-cased as in the server query.
            return Path.Combine
                (ApplicationData.GetApplicationDataAndToolFolder(), _uiApp.ActiveUIDocument.Document.Application.VersionNumber, _uiApp.ActiveUIDocument.Document.DisplayUnitSystem.ToString());
        }
        
        /// <summary>
        /// A separator is appended to the base so that sibling folders sharing a prefix don't
        /// match. With base C:\Lib, C:\Lib2\x is rejected because it doesn't start with C:\Lib\,
        /// and C:\Lib itself is rejected too. Case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string path)
        {
            var baseFull = Path.GetFullPath(basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Expects the body to be a JSON array. Any failure in the request, the read or the parse,
        /// including a body that isn't an array, returns an empty list.
        /// </summary>
        private List<JToken> GetWebResponseList(string url)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.AutomaticDecompression = DecompressionMethods.GZip;
                var jsonString = "";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    jsonString = reader.ReadToEnd();
                }

                var json = JArray.Parse(jsonString);
                
                return json.ToList();
            }
            catch
            {

            }

            return new List<JToken>();
        }

        /// <summary>
        /// Each token's text is taken as a file URL, and the file is saved under its last path
        /// segment. Any exception ends the download without being reported, and the caller then
        /// loads whatever reached the folder.
        /// </summary>
        private void DownloadRfaFiles(string folderPath, List<JToken> list)
        {
            try
            {
                if (_progressDialogService == null)
                {
                    _progressDialogService = new ProgressDialogService();
                }

                _progressDialogService.Show(Localization.GetString("downloadingFamiliesFilesFromWeb"), true);
                // The progress range is list.Count + 1, and the counter starts at 1 and is
                // incremented before each file is shown; with 3 files the comments read 2/4, 3/4
                // and 4/4.
                _progressDialogService.ProgressInit(list.Count + 1);

                _progressDialogService.ShowCancelButton();


                var path = folderPath ?? "";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                using (WebClient client = new WebClient())
                {
                    var i = 1;
                    foreach (var response in list)
                    {
                        if (_progressDialogService.WasTerminatedByUser())
                        {
                            return;
                        }
                        // The name is whatever follows the last '/'; a name that would resolve
                        // outside the folder is skipped, but the progress bar still advances.
                        var fileName = response.ToString().Split('/').Last();
                        _progressDialogService.SetComment($"{++i}/{list.Count + 1}  {fileName}");
                        var filePath = folderPath + "/" + fileName;
                        if (IsInsideFolder(path, filePath))
                        {
                            client.DownloadFile(response.ToString(), filePath);
                        }
                        _progressDialogService.ProgressNext();
                    }
                }

                _progressDialogService.Hide();
            }
            catch
            {

            }
        }
    }
}
