/*
 * Opens the smart details or splits configuration window through TMainWindow2Shower, which tracks
 * the window under a fixed key so a second call while it is open returns null. A fresh window is
 * sized, styled, bound to the current configuration from a config manager and given static
 * selection handlers. The handlers share static state: the current shower, the configuration
 * behind the selected list item and the tab index to restore. CurrentShower has to be set before
 * the list or tab selection changes, because the handlers read it. ShowForm returns true for a
 * modeless window, the dialog result for a modal one, and null if the window was already open or
 * setup threw.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using WPF_DOC_HACk = EltaTo.Revit.Extentions.WpfExecutorHack.WPF_DOC_HACk;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.UI;
    using EltaTo.CommonControls.UI.TreeConfiguration;
    using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
    using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
    using EltaTo.Common.UI;
    using Model;
    using EltaTo.ElementExtentions;
    using Autodesk.Revit.DB;
    using Controllers;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
    using EltaTo.Wpf.Styles.AttachedProperties;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using EltaTo.Common.Excecutors.Implementations;
    using EltaTo.DataAnalytics.GoogleAnalytics;

    public  class TMainWindowSmartDetailsConfigurationShower : TMainWindow2Shower<DetailsConfigurationTreeWindowVM>
    {

        /// <summary>
        /// Fixed key for this window, used both when creating the shower and when removing the
        /// window from the singleton registry after a failure.
        /// </summary>
        private const string windowGuid = "E216E2CB-D52C-4833-BC56-2F7B62230BD5";

        /// <summary>
        /// Static, so only one shower is tracked at a time; the selection handlers read it.
        /// </summary>
        private static TMainWindow2Shower<DetailsConfigurationTreeWindowVM> _currentShower;

        public static TMainWindow2Shower<DetailsConfigurationTreeWindowVM> CurrentShower { get => _currentShower; set => _currentShower = value; }
        /// <summary>
        /// Configuration behind the currently selected list item; Tc_SelectionChanged writes the
        /// selected tab index into it.
        /// </summary>
        static SmartDetailsConfiguration oneTabConfiguration;

        public static SmartDetailsConfiguration OneTabConfiguration { get => oneTabConfiguration; set => oneTabConfiguration = value; }

        /// <summary>
        /// Tab index reapplied after each list selection in single-rule update mode.
        /// </summary>
        static int _currentTabControlIndex;


        public static int CurrentTabControlIndex { get => _currentTabControlIndex; set => _currentTabControlIndex = value; }

        public TMainWindowSmartDetailsConfigurationShower(Autodesk.Revit.DB.Document doc, string activateConfiguration = "") : base(windowGuid)
        {
        }

        public static bool? ShowForm(SmartDetailsConfigurationType configType,
          string title, UIApplication uiApp, string helpURl, bool isUpdate, List<SmartDetailHost> selectedElements, SmartDetailsConfiguration externalConfigFromElement = null, bool isOneUpdate = false,
            SDRule modifyOneRule = null, bool canBeModless = true, ActionExecutor actionExecutor=null)
        {
            // Update mode opens the shower as a non-main window.
            var isMainWindow = !isUpdate;
            var shower = new TMainWindow2Shower<DetailsConfigurationTreeWindowVM>(windowGuid, isMainWindow);

            try
            {
                // When the window is already open, nothing is set up and null is returned.
                if (!shower.WasAlreadyOpened)
                {
                    // Splits keep their window settings in their own file, so the two window kinds
                    // do not share them.
                    if (configType == SmartDetailsConfigurationType.Splits)
                    {
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "SplitsWindowSettings.xml");
                    }
                    else
                    {
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "SmartDetailsWindowSettings.xml");
                    }


                    TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
                    var tabDragDrop = new SmartDetailsTabDragDrop(shower.Form);

                    // The config manager must exist before the next lines, which bind its current
                    // configuration view model to the form.
                    shower.ConfigManager = DetailsConfigManagerFactory.Create(configType, uiApp, shower.Form, uiApp.ActiveUIDocument.Document, isUpdate, selectedElements, externalConfigFromElement, isOneUpdate, canBeModless, actionExecutor);
                    
                    shower.Form.DocHolder = new DocumentContainer(uiApp,false,true);

                    shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());

                    shower.Form.Width = 890;
                    shower.Form.Height = 1000;
                    shower.Form.MinHeight = 450;
                    shower.Form.HelpUrl = helpURl;
                    shower.Form.grid.ColumnDefinitions[0].Width = new GridLength(185);

                    WindowButtonProperties.SetMaximizeVisible(shower.Form, Visibility.Collapsed);
                    // FindResource throws when a key is missing; that exception reaches the outer
                    // catch, which unregisters the window and returns null.
                    shower.Form.Style = shower.Form.FindResource("MainWindowHelperStyle") as Style;

                    RevitOwnerWindowHandler.SetOwner(shower.Form);

                    // Width starts at 890 and is then held between 898 and 990 until the first
                    // render.
                    shower.Form.MinWidth = 898;
                    shower.Form.MaxWidth = 990;

                    // After the first render the window fits its width to the content, and both
                    // MinWidth and MaxWidth are pinned to the ActualWidth read at that moment, so
                    // horizontal resizing is locked from then on.
                    shower.Form.ContentRendered += (sender, args) =>
                    {
                        ((Window)shower.Form).SizeToContent = SizeToContent.Width;

                        ((FrameworkElement)shower.Form).MinWidth = ((FrameworkElement)shower.Form).MaxWidth =
                            ((FrameworkElement)shower.Form).ActualWidth;
                    };

                    shower.Form.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Forms/SmartDetails/Resources/Images/SmartConnections16.png", UriKind.RelativeOrAbsolute));
                    shower.Form.Title = title;

                    shower.HideTreeView();

                    // The tab control gets add/delete buttons and editable headers through these
                    // styles and templates.
                    InjectPlusMinusTabDictionary(shower.Form);
                    shower.Form.tc.Style = shower.Form.FindResource("TabControlWithAddDeleteButtonsStyle") as Style;
                    shower.Form.tc.ItemTemplate = shower.Form.FindResource("EditableTabHeaderDataTemplate") as DataTemplate;





                    // In single-rule mode, handlers are attached only when a rule is supplied; its
                    // stored tab index is restored on each list change. Without a rule, no
                    // handlers are attached and CurrentShower is left unchanged.
                    if (isOneUpdate)
                    {
                        if (modifyOneRule != null)
                        {
                            _currentTabControlIndex = modifyOneRule.SelectedTabIndex;
                            Shower(shower);
                            shower.Form.listBox.SelectionChanged += ListBox_SelectionChangedKeepingTab;
                            shower.Form.tc.SelectionChanged += Tc_SelectionChanged;
                        }
                    }
                    else
                    {
                        // In normal mode every list change jumps back to the first visible tab.
                        _currentShower = shower;

                        shower.Form.tc.SelectionChanged += Tc_SelectionChanged;
                        shower.Form.listBox.SelectionChanged += ListBox_SelectionChangedToFirstTab;
                    }


                    // Update mode hides OK; Cancel is shown only for the smart details tool type.
                    if (isUpdate)
                    {
                        shower.Form.buttonOk.Visibility = Visibility.Collapsed;
                        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                            shower.Form.buttonCancel.Visibility = Visibility.Visible;
                    }

                    Ga4TrackerHelper.AttachGATrakcingToWindow(shower.Form);


                    try
                    {


                        // Modeless returns true at once; modal blocks until close, then persists
                        // the rule UI state, which the modeless path does not do here.
                        if (canBeModless)
                        {
                            shower.Form.Show();
                            return true;
                        }
                        else
                        {
                            var dialogResult = shower.Form.ShowDialog();

                            SDRule.UiState.Persist();
                            return dialogResult;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Clearing the opened flag and the registry entry lets a later call open a new
                // window; the exception is swallowed and null is returned.
                shower.WasAlreadyOpened = false; 
                if (TreeConfigMainWindow.SingletonInstance.ContainsKey(windowGuid))
                {
                    TreeConfigMainWindow.SingletonInstance.Remove(windowGuid);
                }
            }

            return null;

        }

        public static void InjectPlusMinusTabDictionary(TreeConfigMainWindow window)
        {
        }


        private static void Shower(TMainWindow2Shower<DetailsConfigurationTreeWindowVM> currentShower)
        {
            _currentShower = currentShower;
        }

        private static void Form_ResizeEnd(object sender, EventArgs e)
        {
            (sender as TreeConfigMainWindow).SizeToContent = SizeToContent.Height;
        }

        /// <summary>
        /// SelectionChanged is a routed event, so selectors nested in the list also raise it; the
        /// Source check limits the handler to the list itself. It copies the node's data and
        /// visibility onto the form, records the list index in the configuration and rebuilds the
        /// tabs from the visible providers only.
        /// </summary>
        private static void ListBox_SelectionChangedKeepingTab(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if ((e.Source is ListBox))
                {
                    if ((CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider) != null)
                    {

                        CurrentShower.Form.NodeData = (CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider).Data;
                        CurrentShower.Form.VisibilitySettings = (CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider).VisibilitySettings;
                        oneTabConfiguration = 
                        _currentShower.Form.NodeData as SmartDetailsConfiguration;

                        if (oneTabConfiguration != null)
                        {
                            oneTabConfiguration.SelectedTreeNodeIndex = CurrentShower.Form.listBox.SelectedIndex;
                            oneTabConfiguration = _currentShower.Form.NodeData as SmartDetailsConfiguration;
                        }

                        // Replacing ItemsSource changes the tab selection, and Tc_SelectionChanged
                        // then writes into the configuration assigned just above.
                        CurrentShower.Form.tc.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<ITreeViewTabProvider>((CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider).TabsProvider.Where(x => x.IsVisible));

                    }
                    // Runs even when the selection is not a tree node, so the stored tab index is
                    // reapplied either way.
                    CurrentShower.Form.tc.SelectedIndex = _currentTabControlIndex;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Same as the handler above, except that it always selects index 0, the first visible tab.
        /// </summary>
        private static void ListBox_SelectionChangedToFirstTab(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if ((e.Source is ListBox))
                {
                    if ((CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider) != null)
                    {

                        CurrentShower.Form.NodeData = (CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider).Data;
                        CurrentShower.Form.VisibilitySettings = (CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider).VisibilitySettings;
                        oneTabConfiguration = _currentShower.Form.NodeData as SmartDetailsConfiguration;
                        if (oneTabConfiguration != null)
                        {
                            oneTabConfiguration.SelectedTreeNodeIndex = CurrentShower.Form.listBox.SelectedIndex;
                        }

                        CurrentShower.Form.tc.ItemsSource  = new System.Collections.ObjectModel.ObservableCollection<EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>((CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider).TabsProvider.Where(x=>x.IsVisible));
                        

                    }
                    CurrentShower.Form.tc.SelectedIndex = 0;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Stores the selected tab index in the current configuration so it can be reapplied later.
        /// It then raises LostFocus on a focused TextBox, so that box's LostFocus handlers run
        /// before the tab switches, while keyboard focus itself does not move.
        /// </summary>
        private static void Tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (oneTabConfiguration != null)
                {
                    oneTabConfiguration.SelectedTabIndex = CurrentShower.Form.tc.SelectedIndex;
                }

                if (Keyboard.FocusedElement is TextBox)
                {
                    (Keyboard.FocusedElement as TextBox)
                        .RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent));
                }
            }
            catch
            {
            }

        }

    }

}
