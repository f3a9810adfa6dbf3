/*
 * Shows a dialog listing the catalog folders under the component library directory plus the user's
 * custom paths, then loads the families of the selected folders into the active document. The
 * transaction passed in is committed first and then restarted and committed once per folder, so a
 * failing folder rolls back alone and the loop continues. A separate button instead sets a Revit
 * library path and posts Revit's Load Family command. The result is Succeeded when the dialog is
 * confirmed, and Cancelled when the library folder is missing or the dialog is dismissed.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.ElementExtentions;
using Autodesk.Revit.DB;
using MessageBoxEx = EltaTo.Revit.Extentions.Utilities.MessageBoxUtilities;
using System;
using System.Collections.Generic;
using System.Windows;
using EltaTo.Common;
using EltaTo.Common.UI;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.CommonControls.UI.HtmlRichTextBoxWindow;
using EltaTo.Revit.FramingExtensions4D.Classes.Library.View;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.StartUp;
using System.IO;
using System.Linq;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library
{
    using UI = Autodesk.Revit.UI;
    public class LoadFramingTypesFromLibraryService
    {
        private UI.UIApplication _uiApp;
        
        /// <summary>
        /// Folder names under the library directory; the main-families name is preselected in the
        /// dialog.
        /// </summary>
        public static string MainFamilies = "Main Families";
        public static string NewWoodSystemMainFamilies = "New Main Families 2020-2021";
        public static string GravityPointAndGridFamilies = "Optional-Gravity Center";
        public static string GravityPointAndGridFamiliesRoof = "Special Families";

        /// <summary>
        /// The 2020-2021 wood folder is chosen only when both the new library system and wood floor
        /// apply; in every other case the folder is "Main Families".
        /// </summary>
        public static string GetMainFamiliesFolderName()
        {
            if (GLOBAL_STATE.IsNew2020LibrarySystem() && GLOBAL_STATE.IsWoodFloor())
            {
                return NewWoodSystemMainFamilies;
            }
            return  MainFamilies;
        }

        /// <summary>
        /// Owned by the caller; reused for every folder load below.
        /// </summary>
        private readonly Transaction _transaction;

        public LoadFramingTypesFromLibraryService(UI.UIApplication uiApp, Transaction transaction)
        {
            _uiApp = uiApp;
            _transaction = transaction;
        }

        public UI.Result LoadFamiliesFromLibrary(Visibility buttonNotesVisibility = Visibility.Visible)
        {
            // Any pending changes are committed first, because _transaction is started again for
            // each folder.
            TransactionUtilities.Commit(_transaction);
            var doc = _uiApp.ActiveUIDocument.Document;
            var errorMessageLocalized = string.Format(Localization.GetString("msgNoFamiliesInLibrary"), GLOBAL_PARAMETERS.CONF_PREFIX);
            var pathToFamiyLibraryDatabase = GetPathToFamiyLibraryDatabase();
            if (Directory.Exists(pathToFamiyLibraryDatabase))
            {
                // The beam cache is refreshed from the document before the dialog opens.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_uiApp.ActiveUIDocument.Document,
                        true);
                // In these products, catalogs are the second-level folders, grouped by their
                // parent folder.
                var searchForSubSubDirectories = ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation();
                var model = GetLoadFamiliesViewModel(pathToFamiyLibraryDatabase, searchForSubSubDirectories);
                // Set inside the command lambda, so that after ShowDialog it tells which button
                // closed the dialog.
                bool loadAdditionalTypesClicked = false;
                var view = new MultiSelectWindow();
                
                model.ButtonNotesVisibility = buttonNotesVisibility;
                model.OkCommand = new RelayCommand(x =>
                {
                    view.DialogResult = true;
                    view.Close();
                });

                // The dialog closes only when a beam is present; otherwise the button does
                // nothing.
                model.LoadAdditionalTypesCommand = new RelayCommand(x =>
                {
                    if (GLOBAL_SETTINGS.IsAnyBeamPresent(true))
                    {
                        view.DialogResult = true;
                        view.Close();
                        loadAdditionalTypesClicked = true;
                    }
                });

                // CLT and OAK show their localized notes in a rich text window; every other
                // product shows the image window bound to model.Image.
                if (
                    ConfigAppDomain.GetValue("ApplicationData_SubProductG51", "") == "CLT")
                {
                    model.NewFamiliesHelpCommand = new RelayCommand(x =>
                    {
                        model.Image = Localization.GetString("CltLoadFamiliesNotes");
                        var vm = new RichTextBoxWindow();
                        vm.DataContext = model;
                        vm.Show();
                    });
                }

                else if (
                    ConfigAppDomain.GetValue("ApplicationData_SubProductG51", "") == "OAK")
                {
                    model.NewFamiliesHelpCommand = new RelayCommand(x =>
                    {
                        model.Image = Localization.GetString("OAKLoadFamiliesNotes");
                        var vm = new RichTextBoxWindow();
                        vm.DataContext = model;
                        vm.Show();
                    });
                }
                else 
                {
                    model.NewFamiliesHelpCommand = new RelayCommand(x =>
                    {
                        var w =  new ImageWindow();
                        w.DataContext = model;
                        w.Show();
                    });
                }
               

                view.DataContext = model;
                
                view.Width = 400;
                view.Height = 550;
                view.Title = Localization.GetString("globalCaptionSelectCatalogForLoading");

                // The load-additional-types button is shown only for the steel tool.
                if (!GLOBAL_STATE.IsSteelTool())
                {
                    view.buttonLoadAdditionalTypes.Visibility = Visibility.Collapsed;   
                }

                // The window's size and position are tied to a settings file.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(view,  "LoadFamilyTypesWindowSettings.xml", true, true);

                // True only when one of the two commands set DialogResult; closing the window
                // otherwise gives false and the method returns Cancelled.
                if (view.ShowDialog().Value)
                {
                    //save search pathes
                    var savedSettings = new LoadFramingTypesFromLibraryModel(model.CustomItems.Items, model.OverwriteParameters);
                    // Settings are saved before either branch runs, including the additional-types
                    // branch.
                    savedSettings.Persist();

                    // No selected catalogs are loaded on this path. The main folder's Library
                    // subfolder becomes the library path, and Load Family is posted, so it runs
                    // only after this command returns.
                    if (loadAdditionalTypesClicked)
                    {
                        CustomLoadFamilyDefaultPath customPath = new CustomLoadFamilyDefaultPath(_uiApp.Application);
                        customPath.SetAsFirst(Path.Combine(pathToFamiyLibraryDatabase, GetMainFamiliesFolderName(), "Library"));
                        new OpenLoadFamilyRevitWindow(_uiApp).Open();
                        return UI.Result.Succeeded;
                    }

                    //load predfeined
                    foreach (var selItem in model.Items.Items.Where(x => x.IsSelected))
                    {
                        // A failure rolls back just this folder and shows its message; the
                        // remaining folders are still loaded.
                        try
                        {
                            _transaction.Start();
                            doc.LoadAllRfaFromLibrary(selItem.Item, true, errorMessageLocalized,
                                    ConfigAppDomain.GetComponentDisplayName(),
                                    true, SearchOption.TopDirectoryOnly, model.OverwriteParameters);
                            _transaction.Commit();
                            _uiApp.ActiveUIDocument.DuplicateSchedulesFromLibrary(selItem.Item, SearchOption.TopDirectoryOnly);
                        }
                        catch (Exception ex)
                        {
                            if (_transaction.GetStatus() == TransactionStatus.Started)
                            {
                                _transaction.RollBack();
                            }
                            UI.TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), ex.Message);
                        }
                    }

                    //load custom
                    foreach (var selItem in model.CustomItems.Items.Where(x => x.IsSelected))
                    {
                        try
                        {
                            _transaction.Start();
                            doc.LoadAllRfaFromLibrary(selItem.Item, true, errorMessageLocalized,
                                    ConfigAppDomain.GetComponentDisplayName(),
                                    true, SearchOption.AllDirectories, model.OverwriteParameters);
                            FramingSharedParameterStartupCreator.CreateSharedParametersFromOstFiles(doc, selItem
                                    .Item);
                            _transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            if (_transaction.GetStatus() == TransactionStatus.Started)
                            {
                                _transaction.RollBack();
                            }
                            UI.TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), ex.Message);
                        }
                        _uiApp.ActiveUIDocument.DuplicateSchedulesFromLibrary(selItem.Item, SearchOption.AllDirectories);
                    }
                    return UI.Result.Succeeded;
                }
            }
            return UI.Result.Cancelled;
        }

        /// <summary>
        /// Builds the dialog model: one unselected item per catalog folder, then the persisted
        /// custom paths and overwrite flag, and the image URI. For example, with subfolder search,
        /// Library\A\X becomes an item shown as "X" with its full path as value and "A" as group.
        /// </summary>
        public static MultiSelcectModelWithImage<string> GetLoadFamiliesViewModel(string pathToFamiyLibraryDatabase, bool searchForSubSubDirectories = false)
        {
            var model = new MultiSelcectModelWithImage<string>
            {
                Items = new MultiSelectItemsWithColumnCaptions<string>
                {
                    DisplayColumnCaption = Localization.GetString("globalCaptionCatalogName"),
                    SelectColumnCaption = Localization.GetString("globalCaptionLoad")
                }
            };
            if (Directory.Exists(pathToFamiyLibraryDatabase))
            {
                var dirs = Directory.GetDirectories(pathToFamiyLibraryDatabase);
                if (searchForSubSubDirectories)
                {
                    List<Tuple<string, string>> subSubDirs = new List<Tuple<string, string>>();
                    foreach (var dir in dirs)
                    {
                        var groupName =  Path.GetFileName(dir);
                        string[] subSubDirectories = Directory.GetDirectories(dir);
                        subSubDirs.AddRange(subSubDirectories.Select( x => Tuple.Create(x, groupName)));
                      
                    }
                    subSubDirs.ForEachExt((subDir) =>
                    {
                        model.Items.Items.Add(new MultiSelectItemModel<string>(false, new DirectoryInfo(subDir.Item1).Name, subDir.Item1, subDir.Item2));
                    }); ;
                }
                else
                {
                    dirs.ForEachExt((subDir) =>
                    {
                        model.Items.Items.Add(new MultiSelectItemModel<string>(false, new DirectoryInfo(subDir).Name, subDir));
                    });
                }

                // Preselects items whose folder name equals the main-families name; in subfolder
                // mode this matches second-level names.
                model.Items.Items.Where(x => x.DisplayName == GetMainFamiliesFolderName()).ForEachExt(x => x.IsSelected = true); 
            }


            // Persisted custom paths replace the empty list only when they exist, and the
            // overwrite flag is restored.
            var persistedModel = LoadFramingTypesFromLibraryModel.GetPersisted();

            if (persistedModel != null)
            {
                if (persistedModel.CustomPaths != null)
                {
                    model.CustomItems.Items = persistedModel.CustomPaths;
                }

                model.OverwriteParameters = persistedModel.OverwriteParameters;
            }
            
            // An empty list gets one blank row so the user has a row to browse from.
            if (!model.CustomItems.Items.Any())
            {
                model.CustomItems.Items.Add(new MultiSelectItemWithBrowseCommandModel()
                {
                    Item = "",
                    DisplayName = "",
                    DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogName"),
                    SelectColumnCaption = Localization.GetString("buttonBrowse")
                    
                });
            }

             
            // Null unless the 2020 library system images apply.
            model.Image = new LoadFamiliesImageProvider().Provide();
            return model;
        }

        /// <summary>
        /// The "Library" subfolder of the metric or imperial component path.
        /// </summary>
        public static string GetPathToFamiyLibraryDatabase()
        {
             return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Library");
        }
    }
}
