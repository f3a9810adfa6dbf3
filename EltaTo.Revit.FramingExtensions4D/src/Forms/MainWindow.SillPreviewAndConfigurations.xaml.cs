/*
 * Previews a sill or header arrangement in 3D and manages named framing configurations in the main
 * framing window. Selecting a configuration in cbConfigs rebuilds the DefaultFrameInfoWPF view
 * model and rebinds the window, tabs and rule-parameter combos to it. It then notifies the
 * multi-config controller, ConfigurationChanged listeners and, when enabled, the common opening
 * configuration sync. Save, Save As, Rename and Delete persist through WPF and
 * WallPlusConfigRepository, refresh the controller and mirror changes into the optional host-types
 * configuration. Save As, Rename and Delete also copy, rename or delete the matching folder under
 * the repository path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace EltaTo.Revit.FramingExtensions4D.Forms {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.IBindCondigurationToFramingWindow {
        
        /// <summary>
        /// Returns set of temporal beams like bearng type of the sill opening or door header. Data is used as data source of the 3D viewer.
        /// </summary>
        /// <param name="sillType">Sill type. (No sill, vertical sill, horizontal sill) </param>
        /// <returns></returns>
        public System.Collections.Generic.List<System.Windows.Media.Media3D.Visual3D> GetBeamsByConfig(EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningSillType sillType) {
            // The list is returned even if drawing fails part way, because the try below swallows
            // exceptions; callers get whatever boxes were added before the failure.
            System.Collections.Generic.List<System.Windows.Media.Media3D.Visual3D> vis = new System.Collections.Generic.List<System.Windows.Media.Media3D.Visual3D>();
            // Fixed preview dimensions in the viewer's units: an opening 150 long, headers 5 deep
            // and 12 wide, and a 0.2 gap between stacked headers.
            double width = 150;
            double headerDepth = 5;
            double headerWidth = 12;
            double clearStycModSilDist = 0.2;
            // All geometry is placed relative to this point at height 115; lastPoint walks
            // downward from it as headers are stacked.
            System.Windows.Media.Media3D.Point3D basePoint = new System.Windows.Media.Media3D.Point3D(0, 0, 115);
            System.Windows.Media.Media3D.Point3D lastPoint = basePoint;
            // CONTENT_HOST
            if (EltaTo.Revit.FramingExtensions4D.GLOBAL_STATE.FRAME_HOST_TYPE == EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FrameHostType.CONTENT_HOST) {
                // Draw cc beams
                HelixToolkit.Wpf.BoxVisual3D panel = new HelixToolkit.Wpf.BoxVisual3D();
                // Panel height is 115 - 2.5 = 112.5 and its center Z is 115 + 57.5 + 2.5 = 175, so
                // the 0.5 thick panel spans about 118.75 to 231.25.
                panel.Width = 0.5;
                panel.Height = basePoint.Z - headerDepth / 2.0;
                panel.Length = width;
                panel.Center = new System.Windows.Media.Media3D.Point3D(lastPoint.X, lastPoint.Y, lastPoint.Z + lastPoint.Z / 2 + (headerDepth / 2));
                panel.Fill = System.Windows.Media.Brushes.LightSkyBlue;
                vis.Add(panel);
                HelixToolkit.Wpf.BoxVisual3D left = new HelixToolkit.Wpf.BoxVisual3D();
                left.Width = 2;
                left.Height = basePoint.Z;
                left.Length = 2;
                // The two studs sit at X = +75 and -75, the ends of the 150 length, each 115 high
                // and centered at Z 175, so they span 117.5 to 232.5.
                left.Center = new System.Windows.Media.Media3D.Point3D(lastPoint.X + width / 2, lastPoint.Y, lastPoint.Z + lastPoint.Z / 2 + (headerDepth / 2));
                left.Fill = System.Windows.Media.Brushes.SaddleBrown;
                vis.Add(left);
                HelixToolkit.Wpf.BoxVisual3D right = new HelixToolkit.Wpf.BoxVisual3D();
                right.Width = 2;
                right.Height = basePoint.Z;
                right.Length = 2;
                right.Center = new System.Windows.Media.Media3D.Point3D(lastPoint.X - width / 2, lastPoint.Y, lastPoint.Z + lastPoint.Z / 2 + (headerDepth / 2));
                right.Fill = System.Windows.Media.Brushes.SaddleBrown;
                vis.Add(right);
                HelixToolkit.Wpf.BoxVisual3D soleplate = new HelixToolkit.Wpf.BoxVisual3D();
                soleplate.Width = 2;
                soleplate.Height = 2;
                soleplate.Length = width;
                // Sole plate center Z is 115 + 2.5 + 1 = 118.5, so the 2 high box spans 117.5 to
                // 119.5 at the stud bottoms.
                soleplate.Center = new System.Windows.Media.Media3D.Point3D(lastPoint.X, lastPoint.Y, lastPoint.Z + headerDepth / 2 + 1);
                soleplate.Fill = System.Windows.Media.Brushes.SaddleBrown;
                vis.Add(soleplate);
                HelixToolkit.Wpf.BoxVisual3D top = new HelixToolkit.Wpf.BoxVisual3D();
                top.Width = 2;
                top.Height = 2;
                top.Length = width;
                // Top plate center Z is 115 + 115 + 1.5 = 231.5, spanning 230.5 to 232.5 at the
                // stud tops.
                top.Center = new System.Windows.Media.Media3D.Point3D(lastPoint.X, lastPoint.Y, lastPoint.Z + lastPoint.Z + 1.5);
                top.Fill = System.Windows.Media.Brushes.SaddleBrown;
                vis.Add(top);
            }
            // Starts the header stack one header depth above the base, at Z 120, so the first
            // header drawn below lands at 114.8.
            lastPoint = new System.Windows.Media.Media3D.Point3D(lastPoint.X, lastPoint.Y, lastPoint.Z + headerDepth);
            // Draw first header                    
            try {
                // The sill type decides how many headers are stacked vertically; a count of zero
                // draws none and goes straight to the horizontal ones.
                int countBotY = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningSillTypeUtils.GetCountInYDirectionFirst(sillType);
                for (int i = 0; i < countBotY; i++) {
                    HelixToolkit.Wpf.BoxVisual3D mainBottom = new HelixToolkit.Wpf.BoxVisual3D();
                    mainBottom.Width = headerWidth;
                    mainBottom.Height = headerDepth;
                    mainBottom.Length = width;
                    // Each header is centered one depth plus gap below the previous center: 120,
                    // then 114.8, then 109.6, leaving 0.2 clearance between boxes 5 deep.
                    mainBottom.Center = new System.Windows.Media.Media3D.Point3D(lastPoint.X, lastPoint.Y, lastPoint.Z - (headerDepth + clearStycModSilDist));
                    // lastPoint tracks the lowest header center so DrawHeaderX continues from the
                    // bottom of the vertical stack.
                    lastPoint = mainBottom.Center;
                    mainBottom.Fill = GetBeamColorBrush();
                    vis.Add(mainBottom);
                }
                EltaTo.Revit.FramingExtensions4D.Frame.FrameSide side;
                // Also returns through side the frame side for the horizontally placed headers;
                // both count and side come from the sill type.
                int countSideX = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningSillTypeUtils.GetCountAndSindeInXDirectionFirst(sillType, out side);
                // DrawHeaderX adds its boxes to the same vis list, starting from the last vertical
                // header center.
                lastPoint = DrawHeaderX(vis, width, headerDepth, headerWidth, clearStycModSilDist, lastPoint, side, countSideX, true);
            } catch {
            }
            return vis;
        }
        
        /// <summary>
        /// Passing null event args forces the rebind branch in cbConfigs_SelectionChanged, so the
        /// current selection gets a fresh view model even when its name has not changed.
        /// </summary>
        public void ReloadConfigurationInUI() {
            cbConfigs_SelectionChanged(this.cbConfigs, null);
        }
        
        /// <summary>
        /// Handles both real selection changes and forced reloads; every exception inside is
        /// swallowed, so a failing configuration leaves the window in whatever state it had
        /// reached.
        /// </summary>
        public void cbConfigs_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            try {
                // only if really selected not if set from default
                System.Windows.Controls.ComboBox combo = sender as System.Windows.Controls.ComboBox;
                // The selection is read from cbConfigs, not from sender, so sender only gates the
                // call by being a non-empty ComboBox.
                if ((combo != null) 
                            && (combo.Items.Count > 0)) {
                    // need new wpf for controls with converter
                    EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo configSelected = this.cbConfigs.SelectedItem as FrameConfigurationInfo;
                    if ((configSelected != null)) {
                        // Predefined configurations set a global lock flag that other code reads.
                        EltaTo.Revit.FramingExtensions4D.GLOBAL_STATE.IS_LOCKED_CONFIG = configSelected.IsPedefinedConfig;
                        // different => set new
                        if (((_currentConfiguration != null) 
                                    && (_currentConfiguration.ConfigurationName != configSelected.ConfigurationName)) 
                                    || (e == null)) {
                            this.BindConfigurationToView(configSelected);
                            // same name but prev was null => e.g. when open for 1st time 2x or when refreshing => we dont need to recreate content but just set value
                        }
                        else if ((_currentConfiguration == null)) {
                            // Reached only with no current configuration and a real selection
                            // event; it repeats BindConfigurationToView's steps except that the
                            // previous material index is not restored.
                            this.CurrentConfiguration = configSelected;
                            // reset first
                            this.WPF = null;
                            // now set again
                            this.WPF = new EltaTo.Revit.FramingExtensions4D.Forms.DefaultFrameInfoWPF(configSelected, this.ProjectDocument, this._globalBeams, this._globalDetails, this, this._ft, configSelected.DefaultCommonFramingSettings.ConfigType, this._RefreshControls);
                            // The new view model gets the controller before the window rebinds to
                            // it.
                            this.WPF.FormMultiConfigController = this._ConfigController;
                            // recall for change because of rule parameters
                            // to be different only if something selected
                            this.DataContext = null;
                            this.DataContext = this.WPF.TreeTabs;
                            // set below recreated controls
                            this.cbConfigType.DataContext = null;
                            // First throws if no rule parameter is named ruleConfigurationType;
                            // the outer catch then leaves the rest of this handler unrun.
                            this.cbConfigType.DataContext = this.WPF.CommonSettingsVm.RuleParameters.First((x) => (x.Name == "ruleConfigurationType"));
                            // not need to redefine for steel
                            if (WPF.CC == null) {
                                this.cbMaterialType.DataContext = null;
                                this.cbMaterialType.DataContext = this.WPF.CommonSettingsVm.RuleParameters.First((x) => (x.Name == "CommonTypeInfoBaseruleMaterial"));
                            }
                            // Selects the first list box entry after the rebuild.
                            this.listBox.SelectedIndex = 0;
                        }
                        // reset controller if another configuration selected and is not == null => means not new saved as configuration
                        if (((_currentConfiguration != null) 
                                    && (this._ConfigController != null))) {
                            // Keeps the controller's default name in step with the current
                            // configuration.
                            this._ConfigController.DefaultConfig = _currentConfiguration.ConfigurationName;
                        }
                        // Runs for every non-null selection, even when neither rebuild branch ran.
                        this.ShowWariningLabelIfConfigHasInvalidTypes(configSelected);
                    }
                    // change also controller settings bacause materaialt type could changed
                    if ((this._ConfigController != null)) {
                        // Runs even when the selected item is not a FrameConfigurationInfo.
                        this._ConfigController.SetConfigurationControls();
                    }
                    // configuration changed
                    if ((this.ConfigurationChanged != null)) {
                        // Raised on every pass through here, with the _currentConfiguration field
                        // rather than the selected item as argument.
                        this.ConfigurationChanged(this._currentConfiguration);
                    }
                    // The sync receives the controller cast with as, so any controller that is not
                    // a MultiConfigController is passed as null.
                    if (EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration.CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations) {
                        // wee need for unsaved gui values - old is used if synch of they do not change bearing
                        new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration.CommonOpeningConfigurationManager(this._currentConfiguration, (this._ConfigController as MultiConfigController)).SynchConfigOnFraminConfigurationChange();
                    }
                    // Runs on every handled selection, after the sync above.
                    PersistMark();
                }
            }
            catch {
            }
        }
        
        /// <summary>
        /// Shows warning message in case some types are not valid and disables save buttons to prevent saving of configuration
        /// </summary>
        /// <param name="config"></param>
        public void ShowWariningLabelIfConfigHasInvalidTypes(EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo config) {
            // Both buttons follow IsValid, so an invalid configuration can be viewed but not saved
            // through OK or Apply.
            this.buttonOk.IsEnabled = this.buttonApply.IsEnabled = config.IsValid;
            if (config.IsValid) {
                this.labelWarning.Visibility = System.Windows.Visibility.Collapsed;
            }
            else {
                this.labelWarning.Visibility = System.Windows.Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Rebuilds the view model for config and rebinds the window to it; unlike the selection
        /// handler it has no try, so a missing rule parameter in First throws to the caller.
        /// </summary>
        public void BindConfigurationToView(EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo config) {
            // save prev value
            this.CurrentConfiguration = config;
            // reset first
            this.WPF = null;
            // now set again
            this.WPF = new EltaTo.Revit.FramingExtensions4D.Forms.DefaultFrameInfoWPF(config, this.ProjectDocument, this._globalBeams, this._globalDetails, this, this._ft, config.DefaultCommonFramingSettings.ConfigType, this._RefreshControls);
            this.WPF.FormMultiConfigController = this._ConfigController;
            // recall for change because of rule parameters
            // to be different only if something selected
            this.DataContext = null;
            // Setting null first makes WPF see a change and rebind even if the new value equals
            // the old one.
            this.DataContext = this.WPF.TreeTabs;
            // set below recreated controls
            this.cbConfigType.DataContext = null;
            this.cbConfigType.DataContext = this.WPF.CommonSettingsVm.RuleParameters.First((x) => (x.Name == "ruleConfigurationType"));
            // The material combo's index is captured before its DataContext is swapped, so the
            // user's choice carries over to the rebound items, e.g. index 1 stays 1.
            var matType = this.cbMaterialType.SelectedIndex;
            // not need to redefine for steel
            if (WPF.CC == null) {
                this.cbMaterialType.DataContext = null;
                this.cbMaterialType.DataContext = this.WPF.CommonSettingsVm.RuleParameters.First((x) => (x.Name == "CommonTypeInfoBaseruleMaterial"));
                try {
                    // Any exception from restoring the index is ignored.
                    this.cbMaterialType.SelectedIndex = matType;
                }
                catch { }
            }
            this.listBox.SelectedIndex = 0;
        }
        
        /// <summary>
        /// Saves the current configuration and, when the find-types-by-id setting was toggled,
        /// re-saves every stored configuration and regenerates its dimensioning and join data;
        /// errors go to a message box titled with the window title.
        /// </summary>
        private void btSave_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // rename configuration to selected name in case we just want to apply
                if ((_currentConfiguration != null)) {
                    // Saves with an empty name argument and the fixed id "X"; Save As passes a new
                    // name and a fresh GUID instead.
                    this.WPF.PersistConfig(this.ProjectDocument, "", true, "X");
                    // The host-types configuration is optional and saved only when present.
                    _frameHostTypesConfig?.Persist();
                    // Captured before the tool settings are refreshed from rule parameters so the
                    // old and new FindTypesById values can be compared.
                    bool tempFindTypesById = EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID;
                    this.WPF.instanceToolSettingsVM.UpdateFromRuleParameters(ProjectDocument);
                    this.WPF.typeToolSettingsVM.UpdateFromRuleParameters(ProjectDocument);
                    // When the value changed exactly one of disabling and enabling is true; when
                    // it did not both are false and the bulk re-save is skipped.
                    bool disabling = tempFindTypesById != this.WPF.typeToolSettingsVM.Base.FindTypesById && this.WPF.typeToolSettingsVM.Base.FindTypesById == false;
                    bool enabling = tempFindTypesById != this.WPF.typeToolSettingsVM.Base.FindTypesById && this.WPF.typeToolSettingsVM.Base.FindTypesById != false;
                    if (enabling || disabling) {
                        // Each branch writes the opposite of the new FindTypesById value, which is
                        // the value read into tempFindTypesById, before the helper re-saves the
                        // configurations.
                        if (enabling) { EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = false; }
                        if (disabling) { EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = true; }
                        new TemporalyFindTypesByIdCustomConnectionHelper().FindTypesAndResaveConfigurations();
                        // Reloads every saved configuration after the helper has rewritten them,
                        // then persists each through the cached repository.
                        List<FrameConfigurationInfo> configurations = MultiConfigController.GetSavedConfigurations("configs", ProjectDocument, _globalBeams, _globalDetails);
                        WallPlusConfigRepository repo = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
                        configurations.ForEach((x) => { repo.Persist(x, null, null); });
                        foreach (FrameConfigurationInfo config in configurations) {
                            // For each configuration the dimensioning and join data are
                            // regenerated twice, once for Bearing and once for NonBearing, with
                            // configuration type NONE and opening type Door.
                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationData confData = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationData(config.GUID, config.ConfigurationName, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.BearingType.Bearing, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Door, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.WindowToWindow);
                            // Wood unless the steel tool is active.
                            Autodesk.Revit.DB.Structure.StructuralMaterialType matType = Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood;
                            if (EltaTo.Revit.FramingExtensions4D.GLOBAL_STATE.IsSteelTool()) {
                                matType = Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel;
                            }
                            // The stud block read from the configuration is passed to both
                            // dimensioning lookups below.
                            var studBlock = config != null ? ElementBlockUtils.GetStudBlock(config) : null;
                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confData, matType, _globalBeams, studBlock).ForEach((x) => { x.Persist(confData, "", false); });
                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationData confDataNonBearing = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationData(config.GUID, config.ConfigurationName, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.BearingType.NonBearing, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Door, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.WindowToWindow);

                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confDataNonBearing, matType, _globalBeams, studBlock).ForEach((x) => { x.Persist(confDataNonBearing, "", false); });

                            // Join data are written first for WindowToWindow, then the join type
                            // is switched to DoorToWindow and written again, so each configuration
                            // gets four join sets and two dimensioning sets.
                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpeningConfigRepository<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, matType, _globalBeams).ForEach((x) => { x.Persist(confData, "", false); });
                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpeningConfigRepository<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.JoinedOpeningConfig>.GetAllJoinConfigsFull(confDataNonBearing, matType, _globalBeams).ForEach((x) => { x.Persist(confDataNonBearing, "", false); });
                            // to door
                            confData.OpeningToOpeningJoinType = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.DoorToWindow;
                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpeningConfigRepository<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, matType, _globalBeams).ForEach((x) => { x.Persist(confData, "", false); });
                            confDataNonBearing.OpeningToOpeningJoinType = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.DoorToWindow;
                            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpeningConfigRepository<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.JoinedOpeningConfig>.GetAllJoinConfigsFull(confDataNonBearing, matType, _globalBeams).ForEach((x) => { x.Persist(confDataNonBearing, "", false); });
                        }
                    }
                }
                // Runs even when no configuration is current; any exception above skips it.
                PersistMark();
            }
            catch (Exception ex) {
                // Any failure, including one in the bulk re-save, stops before PersistMark and is
                // reported with the exception message.
                System.Windows.MessageBox.Show(ex.Message, this.Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// Copies the selected configuration, or one supplied by the controller when none is
        /// selected, under a new name with a fresh GUID and registers it with the host-types
        /// configuration.
        /// </summary>
        private void btSaveAs_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo selectedConf = this.cbConfigs.SelectedItem as EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo;
                bool noSelectedConfiguration = false;
                if ((selectedConf == null) 
                            && (this._ConfigController is EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.MultiConfigController)) {
                    // Only a MultiConfigController can supply a configuration when nothing is
                    // selected; with any other controller the handler does nothing.
                    selectedConf = ((EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.MultiConfigController)(this._ConfigController)).SaveAsClickedOnNoConfiguration();
                    noSelectedConfiguration = true;
                }
                if ((selectedConf != null)) {
                    EltaTo.CommonControls.UI.GetValueViews.GetValue newDialog = new EltaTo.CommonControls.UI.GetValueViews.GetValue(false);
                    newDialog.Title = this.btSaveAs.Content.ToString();
                    newDialog.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                    GetValue getDialog = newDialog;
                    getDialog.tbValue.Text = selectedConf.ConfigurationName;
                    getDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    if (noSelectedConfiguration) {
                        // The trailing underscore makes the proposed name differ from the source
                        // name, since an unchanged name is rejected below.
                        getDialog.tbValue.Text = (selectedConf.ConfigurationName + "_");
                    }
                    System.Nullable<bool> result = getDialog.ShowDialog();
                    // Accepts only a confirmed dialog with a valid file name that differs from the
                    // source name and is not the "Select Configuration" text; these checks use the
                    // untrimmed text, and a rejected entry ends silently.
                    if (((result.HasValue 
                                    && (result == true)) && EltaTo.Revit.Extentions.Utilities.FileNameUtils.IsFileNameValid(getDialog.tbValue.Text, true) && (selectedConf.ConfigurationName != getDialog.tbValue.Text)) && (getDialog.tbValue.Text != "Select Configuration")) {
                        // trim so not space at beginning and end                        
                        var newFileName = getDialog.tbValue.Text.Trim();
                        // Copy files to new directory
                        string path = EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations.WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                        // Copies the *.xml files from the source configuration's folder into a
                        // folder named after the trimmed new name under the same repository path.
                        EltaTo.Utilities.InputOutputUtilities.CopyDirectoryAndSubDirectories(System.IO.Path.Combine(path, selectedConf.ConfigurationName), System.IO.Path.Combine(path, newFileName), true, "*.xml");
                        // The GUID is generated here so the new entry can be found again by it
                        // after the refresh.
                        string guid = Guid.NewGuid().ToString();
                        if (!noSelectedConfiguration) {
                            // With a selection the current view model is saved; without one the
                            // supplied configuration is passed explicitly.
                            this.WPF.PersistConfig(this.ProjectDocument, newFileName, false, guid);
                        }
                        else {
                            this.WPF.PersistConfig(this.ProjectDocument, selectedConf, newFileName, false, guid);
                        }
                        // update name so combobox has selected new config
                        _ConfigController.DefaultConfig = newFileName;
                        // Refreshes for the source configuration's type and the current structural
                        // material.
                        _ConfigController.RefreshControls(selectedConf.DefaultCommonFramingSettings.ConfigType, EltaTo.Revit.FramingExtensions4D.GLOBAL_STATE.GetCurrentStructuralMaterialType());
                        // Looks the new entry up by the GUID generated above; Find returns null
                        // when no entry matches.
                        Tallenex.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase config = WallPlusConfigRepository.GetConfigurationsRepository().GetConfigBaseInfo().Find((x) => (x.Guid == guid));
                        _frameHostTypesConfig?.AddNewFramingConfig(config);
                    }
                }
            }
            catch (Exception ex) {
                // Errors are reported with the Save As button text as title.
                System.Windows.MessageBox.Show(ex.Message, this.btSaveAs.Content.ToString(), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// Renames the selected configuration's folder, deletes its repository entry and saves the
        /// view model under the new name; there is no try, so exceptions reach the caller.
        /// </summary>
        private void btRename_Click(object sender, System.Windows.RoutedEventArgs e) {
            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo selectedConf = this.cbConfigs.SelectedItem as EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo;
            if ((selectedConf != null)) {
                EltaTo.CommonControls.UI.GetValueViews.GetValue newDialog = new EltaTo.CommonControls.UI.GetValueViews.GetValue(false);
                newDialog.Title = this.btRename.Content.ToString();
                newDialog.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                GetValue getDialog = newDialog;
                getDialog.tbValue.Text = selectedConf.ConfigurationName;
                getDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                System.Nullable<bool> result = getDialog.ShowDialog();
                // Same checks as Save As except that the "Select Configuration" text is not
                // excluded and the name is not trimmed.
                if (((result.HasValue 
                                && (result == true)) && EltaTo.Revit.Extentions.Utilities.FileNameUtils.IsFileNameValid(getDialog.tbValue.Text, true) && (selectedConf.ConfigurationName != getDialog.tbValue.Text))) {
                    // Rename directory
                    string path = EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations.WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                    // The folder is renamed first, then the old repository entry is removed and
                    // the configuration saved under the new name.
                    EltaTo.Utilities.InputOutputUtilities.RenameDirectory(System.IO.Path.Combine(path, selectedConf.ConfigurationName), System.IO.Path.Combine(path, getDialog.tbValue.Text));
                    // Remove old object
                    EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations.WallPlusConfigRepository.GetConfigurationsRepository().Delete(selectedConf);
                    // Passes the configuration's predefined flag and the fixed id "X", as Save
                    // does.
                    WPF.PersistConfig(ProjectDocument, getDialog.tbValue.Text, selectedConf.IsPedefinedConfig, "X");
                    _ConfigController.DefaultConfig = getDialog.tbValue.Text;
                    // here call to refresh contrls
                    _ConfigController.RefreshControls(selectedConf.DefaultCommonFramingSettings.ConfigType, EltaTo.Revit.FramingExtensions4D.GLOBAL_STATE.GetCurrentStructuralMaterialType());
                    // The host-types configuration is updated by GUID, so the entry keeps its
                    // identity there under the new name.
                    _frameHostTypesConfig?.RenameFramingConfig(selectedConf.GUID, getDialog.tbValue.Text);
                }
            }
        }
        
        /// <summary>
        /// Deletes the selected configuration after a Yes/No confirmation; nothing happens on No or
        /// without a selection.
        /// </summary>
        private void btDelete_Click(object sender, System.Windows.RoutedEventArgs e) {
            EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo selectedConf = this.cbConfigs.SelectedItem as EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo;
            if ((selectedConf != null)) {
                // two yes and no buttons
                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(string.Format(EltaTo.CommonControls.Resources.TranslationUtils.GetString("messageAreYouSureYouWantToDeleteFile"), selectedConf.ConfigurationName), Ac.Mui.Localization.GetString("buttonDelete"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
                // value for yes
                if (result == System.Windows.MessageBoxResult.Yes) {
                    // Remove objects
                    EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations.WallPlusConfigRepository.GetConfigurationsRepository().Delete(selectedConf);
                    // The repository entry is removed before its folder is deleted; the folder is
                    // found by configuration name under the same repository path used by Save As
                    // and Rename.
                    EltaTo.Utilities.InputOutputUtilities.DeleteDirectory(System.IO.Path.Combine(EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations.WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), selectedConf.ConfigurationName));
                    // refresh controls
                    _ConfigController.RefreshControls(selectedConf.DefaultCommonFramingSettings.ConfigType, EltaTo.Revit.FramingExtensions4D.GLOBAL_STATE.GetCurrentStructuralMaterialType());
                    // Removes the host-types reference by GUID after the controls are refreshed.
                    _frameHostTypesConfig?.DeleteFramingConfig(selectedConf.GUID);
                }
            }
        }
    }
}
