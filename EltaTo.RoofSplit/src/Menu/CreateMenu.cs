/*
 * Builds the add-in's Revit ribbon panel. Create picks the tab name and hands it to CreateRibbon,
 * which sets the UI language, may check for a newer build, then adds a floating-menu button, a
 * vertical stack of two create buttons plus a delete pulldown, and a slide-out stack of About and
 * update buttons. GetDataFromCreatedMenuItem turns each Command description into Revit
 * PushButtonData. Buttons are later found again by name in the panel's item list, so the names
 * given when creating them must match the strings compared in the loops.
 */
using System;
using System.Drawing;
using System.IO;

using Autodesk.Revit.UI;

using Ac.Products;
using Tallenex.Revit.Menu;
using Ac.Mui;
using EltaTo.RoofSplit.Commands;
using EltaTo.RoofSplit.Properties;
using EltaTo.Revit.Extentions.AppVerCheckUtils;
using Component = Ac.Products.Component;

namespace EltaTo.RoofSplit.Menu
{
    class CreateMenu
    {
        /// <summary>
        /// Not assigned in this class; only when true does CreateRibbon call VersionCheck,
        /// otherwise newVersionAvailable stays false and the update button ends up hidden.
        /// </summary>
        public static bool InitializedFromRevitStartUp;

        public static void Create(UIControlledApplication application)
        {
            // Example: if the component's RibbonTabName is empty or whitespace, the package's
            // RibbonTabName is used; otherwise the component's own value wins.
            string tabName = (string.IsNullOrWhiteSpace(CurrentComponent.Component.Parameters.GetValue("RibbonTabName"))) ? CurrentPackage.Package.Parameters.GetValue("RibbonTabName") : CurrentComponent.Component.Parameters.GetValue("RibbonTabName");
            CreateRibbon(application, tabName, CurrentComponent.Component.Definition.Id, CurrentComponent.Component.DisplayName);
        }

        public static void CreateRibbon(UIControlledApplication application, String ribbonTabName, string panelId,
                                        string panelName)
        {
            // Set before any Localization.GetString call below, so every button text is looked up
            // after the language is chosen.
            Localization.Language = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");

            // Revit push buttons load their command from this assembly path together with the full
            // class name given to each button.
            string thisAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;

            Panel targetPanel = new Panel(panelId, panelName);

            bool newVersionAvailable = false;

            if (InitializedFromRevitStartUp)
            {
                string message = "";
                var appShortName = "";

                // If reading AppShortName throws, it stays an empty string and the version check
                // still runs with that value.
                try
                {
                    appShortName = CurrentComponent.Component.Parameters.GetValue("AppShortName");
                }
                catch{}

                // Checks the package id and major, minor and build numbers through VersionCheck; a
                // true result changes the floating-menu bitmap and keeps the update button
                // visible.
                newVersionAvailable = VersionCheck.IsUpdateRequiredForCurrentBuild(appShortName, ref message, CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor, CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);

            }

            // Any exception in this block ends ribbon building at that point without being
            // reported; items already added stay on the panel.
            try
            {
                // This help object is attached to the created floating-menu button after AddItem,
                // on top of the help already set on its PushButtonData.
                var help = new ContextualHelp(ContextualHelpType.Url, cEHelp.GetHelpURL());

                // Runs before any use of targetPanel.CreatedPanel, through which every later
                // addition goes.
                MenuCreator.Create(application, targetPanel, ribbonTabName);

                // The button's name and class name are both cFloatingMenu's full type name; its
                // text and long description use the short type name as localization key.
                var pushButtonData = new PushButtonData(typeof(cFloatingMenu).FullName, Localization.GetString(typeof(cFloatingMenu).Name), thisAssemblyPath, typeof(cFloatingMenu).FullName)
                {
                    LongDescription = Localization.GetString(typeof(cFloatingMenu).Name)
                };
                pushButtonData.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, cEHelp.GetHelpURL()));

                CurrentComponent.SetBitmapForBidPushData(pushButtonData, newVersionAvailable);

                (targetPanel.CreatedPanel.AddItem(pushButtonData) as PushButton).SetContextualHelp(help);

                targetPanel.CreatedPanel.AddSeparator();
                

                var dataButtonDataRoofSidePanels = new Command(typeof(cCreateAllSidePanels).FullName, Localization.GetString("cCreateAllSidePanels"), thisAssemblyPath, typeof(cCreateAllSidePanels).FullName)
                {
                    ToolTip = Localization.GetString("cCreateAllSidePanelsToolTip"),
                };
                
                
                
                var dataButtonDataRoofPanels = new Command(typeof(cCreateAllRoofPanels).FullName, Localization.GetString("cCreateAllRoofPanels"), thisAssemblyPath, typeof(cCreateAllRoofPanels).FullName)
                {
                    ToolTip = Localization.GetString("cCreateAllRoofPanelsToolTip"),
                };
                // The name "cDeleteRoofPanels" is what the loop below searches for to fill this
                // pulldown, so the two strings must stay identical.
                var pulldownButtonRemove = new PulldownButtonData("cDeleteRoofPanels",  Localization.GetString("cDeleteRoofPanels"));

                targetPanel.CreatedPanel.AddStackedItems(GetDataFromCreatedMenuItem(dataButtonDataRoofSidePanels), GetDataFromCreatedMenuItem(dataButtonDataRoofPanels), pulldownButtonRemove);               

                // Child buttons can be added only to the created PulldownButton, not to
                // PulldownButtonData, so the pulldown is looked up again among the panel's items.
                var createdItems = targetPanel.CreatedPanel.GetItems();
                if (createdItems != null)
                {
                    foreach (RibbonItem ribbonItem in createdItems)
                    {
                        if (ribbonItem?.Name == "cDeleteRoofPanels")
                        {
                            // The as-cast gives null if an item with that name is not a pulldown,
                            // and then no delete buttons are added.
                            var ribbonParentItem = ribbonItem as PulldownButton;
                            if (ribbonParentItem != null)
                            {
                                var dataButtonDataRemoveSidePanels = new Command(typeof(cDeleteAllSidePanels).FullName,
                                    Localization.GetString("cDeleteAllSidePanels"),
                                    thisAssemblyPath, typeof(cDeleteAllSidePanels).FullName)
                                {
                                    ToolTip = Localization.GetString("cDeleteAllSidePanelsToolTip"),
                                };
                                ribbonParentItem.AddPushButton(GetDataFromCreatedMenuItem(dataButtonDataRemoveSidePanels));

                                var dataButtonDataRemoveRoofPanels = new Command(typeof(cDeleteAllRoofPanels).FullName,
                                    Localization.GetString("cDeleteAllRoofPanels"),
                                    thisAssemblyPath, typeof(cDeleteAllRoofPanels).FullName)
                                {
                                    ToolTip = Localization.GetString("cDeleteAllRoofPanelsToolTip"),
                                };
                                ribbonParentItem.AddPushButton(GetDataFromCreatedMenuItem(dataButtonDataRemoveRoofPanels));
                            }
                        }
                    }
                }

                // Items added after this call go into the panel's slide-out area.
                targetPanel.CreatedPanel.AddSlideOut();


                Command dataButtonData = new Command(typeof(cAbout).FullName, Localization.GetString(typeof(cAbout).Name), thisAssemblyPath, typeof(cAbout).FullName, Properties.Resources.icon_16x16_about1);
                // Its text comes from VersionCheck, using the package's component count and
                // display name.
                Command dataButtonDataForUpdate = new Command(typeof(commandUpdate).FullName, VersionCheck.GetUpdateFunctionName(CurrentPackage.Package.Components.Count, CurrentPackage.Package.DisplayName), thisAssemblyPath, typeof(commandUpdate).FullName, Properties.Resources.RecommendedUpdate);
                // Reuses the cAbout command under a distinct GUID name, since button names within
                // a panel must be unique; it fills the third stack slot and is hidden below.
                Command stackFillerButtonData = new Command("2000C921-786C-455D-ABB4-020B94160FE4", Localization.GetString(typeof(cAbout).Name), thisAssemblyPath, typeof(cAbout).FullName);

                targetPanel.CreatedPanel.AddStackedItems(GetDataFromCreatedMenuItem(dataButtonData), GetDataFromCreatedMenuItem(dataButtonDataForUpdate), GetDataFromCreatedMenuItem(stackFillerButtonData));

                // Read again so the buttons from the second stack are included in the search.
                createdItems = targetPanel.CreatedPanel.GetItems();
                if (createdItems != null)
                {
                    foreach (RibbonItem ribbonItem in createdItems)
                    {
                        // The name compared here must match the identifier given to stackFillerButtonData
                        // above.
                        if (ribbonItem?.Name == "2000C921-786C-455D-ABB4-020B94160FE4")
                        {
                            ribbonItem.Visible = false;
                        }

                        // When no update was found, including every run where
                        // InitializedFromRevitStartUp is false, the update button is hidden.
                        if (newVersionAvailable == false && ribbonItem?.Name == typeof(commandUpdate).FullName)
                        {
                            ribbonItem.Visible = false;
                        }
                    }
                }
            }
            catch{}

        }

        /// <summary>
        /// Copies a Command's name, text, assembly path, class name and tooltip into new
        /// PushButtonData, taking images and long description from CreatedButton when it exists and
        /// otherwise from the Command itself.
        /// </summary>
        private static PushButtonData GetDataFromCreatedMenuItem(Command menuItemInsertElements)
        {
            var pushButtonData = new PushButtonData(menuItemInsertElements.Name, menuItemInsertElements.Text, menuItemInsertElements.AssemblyPath, menuItemInsertElements.ClassName)
            {
                ToolTip = menuItemInsertElements.ToolTip,

            };
            if (menuItemInsertElements.CreatedButton != null)
            {
                pushButtonData.Image = menuItemInsertElements.CreatedButton.Image;
                pushButtonData.LargeImage = menuItemInsertElements.CreatedButton.LargeImage;
                pushButtonData.ToolTipImage = menuItemInsertElements.CreatedButton.ToolTipImage;
                pushButtonData.LongDescription = menuItemInsertElements.CreatedButton.LongDescription;

            }
            else
            {
                // Image and LargeImage are both made from the Command's LargeImage bitmap.
                pushButtonData.Image = Utilities.ImageUtils.BitmapToImageSource(menuItemInsertElements.LargeImage);
                pushButtonData.LargeImage = Utilities.ImageUtils.BitmapToImageSource(menuItemInsertElements.LargeImage);
                pushButtonData.ToolTipImage = Utilities.ImageUtils.BitmapToImageSource(menuItemInsertElements.ToolTipImage);
                pushButtonData.LongDescription = menuItemInsertElements.LongDescription;
            }

            // Every button built here gets the same help URL from cEHelp.
            pushButtonData.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, cEHelp.GetHelpURL()));

            return pushButtonData;
        }


    }
}
