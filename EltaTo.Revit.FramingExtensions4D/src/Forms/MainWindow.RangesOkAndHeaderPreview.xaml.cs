using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Properties;
using Autodesk.Revit.DB;
using HelixToolkit.Wpf;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;
using FamilyInstance = Autodesk.Revit.DB.FamilyInstance;
using View = Autodesk.Revit.DB.View;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Drawing.Image;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow
    {
        /// <summary>
        /// Labels every bearing and non-bearing ranges group in the configuration with its opening
        /// type and bearing type, and the two join groups also with their join type. It then makes
        /// the group matching tabTag the CurrentRanges. It returns at once when no configuration is
        /// loaded.
        /// </summary>
        private void InitRanges(string tabTag)
        {
            if (CurrentConfiguration == null) return;
            try
            {
                // The labels are reassigned on every call and before the selection below, so
                // whichever group becomes CurrentRanges already carries its types.
                CurrentConfiguration.WindowOpeningsRanges.BearingWalls.OpeningType = WallOpeningType.Window;
                CurrentConfiguration.WindowOpeningsRanges.NonBearingWalls.OpeningType = WallOpeningType.Window;
                CurrentConfiguration.WindowOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
                CurrentConfiguration.WindowOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                CurrentConfiguration.DoorOpeningsRanges.BearingWalls.OpeningType = WallOpeningType.Door;
                CurrentConfiguration.DoorOpeningsRanges.NonBearingWalls.OpeningType = WallOpeningType.Door;
                CurrentConfiguration.DoorOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
                CurrentConfiguration.DoorOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                CurrentConfiguration.SystemOpeningsRanges.BearingWalls.OpeningType = WallOpeningType.SystemOpening;
                CurrentConfiguration.SystemOpeningsRanges.NonBearingWalls.OpeningType = WallOpeningType.SystemOpening;
                CurrentConfiguration.SystemOpeningsRanges.BearingWalls.BearingType = BearingType.Bearing;
                CurrentConfiguration.SystemOpeningsRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                // The join groups also receive an OpeningOpeningJoinType; the door-window group is
                // labelled with OpeningType Door.
                CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.OpeningType = WallOpeningType.Window;
                CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.OpeningType = WallOpeningType.Window;
                CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
                CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
                CurrentConfiguration.WindowWindowJoinRanges.BearingWalls.BearingType = BearingType.Bearing;
                CurrentConfiguration.WindowWindowJoinRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.OpeningType = WallOpeningType.Door;
                CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.OpeningType = WallOpeningType.Door;
                CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
                CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
                CurrentConfiguration.DoorWindowJoinRanges.BearingWalls.BearingType = BearingType.Bearing;
                CurrentConfiguration.DoorWindowJoinRanges.NonBearingWalls.BearingType = BearingType.NonBearing;

                // The caption is set before the tag is matched, so an unknown tag still changes
                // CurrentRangesName while leaving CurrentRanges as it was.
                CurrentRangesName = OpeningVmConstants.GetOpeningTabCaption(tabTag);

                // Tags are compared by exact, case-sensitive string equality; the five values
                // differ, so at most one branch assigns CurrentRanges.
                if (tabTag == "WindowFraming")
                {
                    CurrentRanges = CurrentConfiguration.WindowOpeningsRanges;
                }

                if (tabTag == "DoorFraming")
                {
                    CurrentRanges = CurrentConfiguration.DoorOpeningsRanges;
                }

                if (tabTag == "OpeningFraming")
                {
                    CurrentRanges = CurrentConfiguration.SystemOpeningsRanges;
                }

                if (tabTag == "WindowWindowJoin")
                {
                    CurrentRanges = CurrentConfiguration.WindowWindowJoinRanges;
                }

                if (tabTag == "DoorWindowJoin")
                {
                    CurrentRanges = CurrentConfiguration.DoorWindowJoinRanges;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Passes sender rather than e.Source, so the ranges and preview are refreshed when the tab
        /// control gains focus, even without a selection change.
        /// </summary>
        private void tc_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e == null) return;
            TabSelectionChanged(sender);
        }
        /// <summary>
        /// SelectionChanged is a bubbling routed event, so it can also come from selectors nested
        /// inside a tab. Passing e.Source lets the TabControl check ignore those, and marking the
        /// event handled stops it from reaching enclosing handlers.
        /// </summary>
        private void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e == null) return;
            TabSelectionChanged(e.Source);
            e.Handled = true;
        }
        /// <summary>
        /// Does nothing in smart-assemblies tool mode, and it acts only when the source is a
        /// TabControl with a selected value. Depending on how the tabs were filled, that value is
        /// either a NoggingInfoVM or a TabItem. A NoggingInfoVM can show the type preview. A
        /// TabItem with a Tag goes to InitRanges.
        /// </summary>
        private void TabSelectionChanged(object source)
        {
            try
            {
                if(GLOBAL_SETTINGS.IsSmartAssembliesTool) return;

                if ((source is TabControl))
                {
                    var selectedValue = (source as TabControl).SelectedValue;

                    if (selectedValue != null)
                    {
                        // The preview flag is reset before the type checks, so moving from a
                        // nogging tab to any other tab hides the preview.
                        ImageTypePreviewVisible = false;
                        if (selectedValue is NoggingInfoVM)
                        {
                            try
                            {
                                    var noggingInfo =
                                        selectedValue as NoggingInfoVM;
                                    try
                                    {
                                        // The preview is shown and filled only when the "ruleParG"
                                        // rule parameter exists and is visible. Otherwise the flag
                                        // stays false from the reset above.
                                        var ruleOG = noggingInfo.RuleParameters.FindParameter("ruleParG");

                                        if (ruleOG != null && ruleOG.IsVisible)
                                        {
                                                ImageTypePreviewVisible = true;

                                                WPF.SetTypePreviewImage(noggingInfo.RuleParameters);
                                        }
                                    }
                                    catch { }
                            }
                            catch
                            {
                            }

                        }

                        if (selectedValue is TabItem)
                        {
                            var item = selectedValue as TabItem;

                            if (item.Tag != null)
                            {
                                try
                                {
                                    // The Tag is cast directly to string; a non-string Tag throws
                                    // here, the catch below absorbs it, and InitRanges is skipped.
                                    var tag = (string)item.Tag;
                                    InitRanges(tag);
                                }
                                catch
                                {
                                }

                            }

                        }
                    }
                }
            }
            catch (System.Exception e)
            {

            }
        }

        /// <summary>
        /// Looks up imageName in the resource manager, re-encodes the image as PNG into a memory
        /// stream and converts that stream into a WPF ImageSource stored in ImageFromForm. When the
        /// name is not found, it tries the image named by
        /// WPF.TreeInfo.OpeningFraming.PreviewResourceImage instead. It returns true when either
        /// image was set, and false with ImageFromForm untouched otherwise.
        /// </summary>
        public bool SetImage(string imageName)
        {
            ResourceManager resourceMan = Properties.Resources.ResourceManager;
            Image resObject = (Image)resourceMan.GetObject(imageName);
            try
            {
                if (resObject != null)
                {
                    System.IO.Stream bmpStream = new System.IO.MemoryStream();
                    // Saving to a stream turns the System.Drawing image into bytes that
                    // ImageSourceConverter can read, since it does not accept a System.Drawing
                    // image directly.
                    resObject.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Png);
                    ImageFromForm = new ImageSourceConverter().ConvertFrom(bmpStream) as ImageSource;
                    return true;
                }
                else
                {
                    try
                    {
                        if (WPF != null && WPF.TreeInfo != null)
                        {
                            resObject = (Image)resourceMan.GetObject(WPF.TreeInfo.OpeningFraming.PreviewResourceImage);
                            if (resObject != null)
                            {
                                System.IO.Stream bmpStream = new System.IO.MemoryStream();
                                resObject.Save(bmpStream, ImageFormat.Png);
                                ImageFromForm = new ImageSourceConverter().ConvertFrom(bmpStream) as ImageSource;
                                return true;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Saves in this order: the model when ConfigManager is null, then the mark configuration,
        /// then the multi-config default name, then the opening controller, then the config
        /// manager. The window closes only if allowPersistDefault stays true. An exception outside
        /// the inner catches is shown in a message box, and the window stays open.
        /// </summary>
        public void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    if (ConfigManager == null)
                    {
                        // Failures of the model update are caught here, so the remaining saves
                        // still run.
                        WPF.UpdateModel(ProjectDocument);
                    }
                }
                catch
                {
                }

                PersistMark();

                if (_ConfigController != null)
                {
                    // Only the two multi-config controller types get their chosen default
                    // configuration name stored in ProjectDocument, and this happens before the
                    // controller's own save.
                    if (_ConfigController is MultiConfigController || _ConfigController is DetailsMultiConfigController)
                    {
                        var defaultConfigurationName = DefaultConfigurationName.GetConfig();

                        defaultConfigurationName.ConfigurationName = _ConfigController.DefaultConfig;

                        defaultConfigurationName.Persist(ProjectDocument);

                        btSave_Click(null,null);
                    }
                }
    
                // The modify-opening manager is left out of this save; any other opening or
                // joined-opening controller saves here.
                if (OpeningConfigOrJoinedOpeningConfigController != null && !(OpeningConfigOrJoinedOpeningConfigController is FrameInfoOpeningConfigManagerModifyOpening))
                {
                    OpeningConfigOrJoinedOpeningConfigController.btSave_Click(null, null);
                }

                // Becomes false only when the smart-assemblies uniqueness check fails, and it then
                // keeps the window open with no dialog result.
                bool allowPersistDefault = true;

                if(_configManager != null)
                {

                    if (_configManager.IsSmartAssemblies)
                    {
                        // The dynamic update settings are persisted before the uniqueness check,
                        // so they are kept even when the check fails and the rest is not saved.
                        _configManager.DynamicUpateSettings.Pesisit();

                        // The save and the default persistence happen only when every assembly
                        // view item of CurrentConfigName is uniquely comparable in
                        // ProjectDocument.
                        bool isAllOnUnique = (_configManager.GetCurentConfig() as DefaultWorkShopmanager)
                            .AssemblyViewsConfig.IsAllItemsUniquelyComparable(ProjectDocument, CurrentConfigName);

                        if (isAllOnUnique)
                        {
                            _configManager.btSave_Click(null, null);

                            // DefaultConfig persistance
                            _configManager.PersistDefault();
                        }
                        else
                        {
                            allowPersistDefault = false;
                        }
                    }
                    else
                    {
                        _configManager.btSave_Click(null, null);

                        // DefaultConfig persistance
                        _configManager.PersistDefault();
                    }


                }

                if (allowPersistDefault)
                {
                    SetDialogResult(true);

                    Close();
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stores the result in DialogOrModlessResult first and then in DialogResult. WPF throws
        /// when DialogResult is set on a window not opened with ShowDialog; the catch absorbs that,
        /// so modeless callers can still read DialogOrModlessResult.
        /// </summary>
        private void SetDialogResult(bool result)
        {
            try
            {
                DialogOrModlessResult = result;

                this.DialogResult = result;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Persists the mark configuration when one is loaded, ignoring failures so that the OK
        /// sequence continues.
        /// </summary>
        private void PersistMark()
        {
            try
            {
                if (_markConf != null)
                {
                    _markConf.Persist();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Nothing is saved here directly; only a false result is recorded before closing.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            SetDialogResult(false);
            Close();
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Uses a DisplayName attribute, when there is one, as the column header, and cancels
        /// columns that should not appear. IsVisible and FrameHostLinkFramingType are always
        /// dropped, and FmWoodGrade is dropped outside the wood tool.
        /// </summary>
        private void dataGrid1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            try
            {
                // Try to set header alias
                var alias =
                   GetPropertyDisplayName(e.PropertyDescriptor);

                if (!string.IsNullOrEmpty(alias))
                {
                    e.Column.Header = alias;
                }

                // The header is set before these checks, which has no effect on columns that end
                // up cancelled, because a cancelled column is not added to the grid.
                if (e.PropertyName == "IsVisible" || e.PropertyName == "FrameHostLinkFramingType")
                {
                    e.Cancel = true;
                }

                if (e.PropertyName == "FmWoodGrade" && !GLOBAL_STATE.IsWoodTool())
                {
                    e.Cancel = true;
                }

                // headings and info
                if (e.PropertyName == "FramingLayer" || e.PropertyName == "Framing")
                {
                    e.Column.IsReadOnly = true;

                    e.Column.CellStyle = new Style(typeof(DataGridCell));
                    e.Column.CellStyle.Setters.Add(new Setter(DataGridCell.ForegroundProperty, Brushes.DimGray));
                    e.Cancel = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes either a PropertyDescriptor, as in the grid event, or a PropertyInfo. It returns
        /// the text of its DisplayNameAttribute unless that attribute is
        /// DisplayNameAttribute.Default. It returns null for a missing attribute, for any other
        /// object and for null.
        /// </summary>
        public static string GetPropertyDisplayName(object descriptor)
        {
            var pd = descriptor as System.ComponentModel.PropertyDescriptor;

            if (pd != null)
            {
                // Check for DisplayName attribute and set the column header accordingly
                var displayName = pd.Attributes[typeof(System.ComponentModel.DisplayNameAttribute)] as System.ComponentModel.DisplayNameAttribute;

                if (displayName != null && displayName != System.ComponentModel.DisplayNameAttribute.Default)
                {
                    return displayName.DisplayName;
                }
            }
            else
            {
                var pi = descriptor as System.Reflection.PropertyInfo;

                if (pi != null)
                {
                        // Check for DisplayName attribute and set the column header accordingly
                        object[] attributes = pi.GetCustomAttributes(typeof(System.ComponentModel.DisplayNameAttribute), true);
                        
                        foreach (var attr in attributes)
                        {
                           var displayName = attr as System.ComponentModel.DisplayNameAttribute;

                            if (displayName != null && displayName != System.ComponentModel.DisplayNameAttribute.Default)
                            {
                                return displayName.DisplayName;
                            }
                        }
                }
            }

            return null;
        }

        private void XXYYZZ_Loaded(object sender, RoutedEventArgs e)
        {
            BoxVisual3D box1 = new BoxVisual3D();
        }

        /// <summary>
        /// Persists state on closing: the default configuration, column widths to
        /// "WorkshopColumnSizes.xml", the mark configuration and the default configuration name.
        /// Each step has its own try block, so one failure does not stop the rest. After OK, the
        /// default and mark saves run a second time here.
        /// </summary>
        private void XXYYZZ_Closed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_configManager != null)
                {
                    // DefaultConfig persistance
                    _configManager.PersistDefault();
                }

            }
            catch
            {
            }

            try
            {
                if (ColumnSizes != null)
                    ColumnSizes.Pesisit("WorkshopColumnSizes.xml");
            }
            catch
            {
            }

            try
            {
                _markConf.Persist();
            }
            catch
            {
            }

            try
            {
                // The default configuration name is not stored for the details multi-config or
                // modification controllers; every other non-null controller stores it.
                if (_ConfigController != null &&
                    !(_ConfigController is DetailsMultiConfigController) &&
                    !(_ConfigController is Classes.DataClasses.DefaultConfig.Config.ModificationConfigController))
                {

                    // сохраняем текущую конфигурацю по умолчанию
                    var defaultConfigurationName = DefaultConfigurationName.GetConfig();
                    defaultConfigurationName.ConfigurationName = _ConfigController.DefaultConfig;
                    defaultConfigurationName.Persist(ProjectDocument);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the visuals for a header preview: lights first, then an optional window frame,
        /// then the header members for headerType. OpeningHeaderTypeUtils gives four counts, drawn
        /// upward in this order: first upright group, first flat group, second upright group,
        /// second flat group. Each group starts at the center point left by the one before. If
        /// drawing throws, the visuals already added are still returned.
        /// </summary>
        public  List<Visual3D> GetBeamsByConfig(OpeningHeaderType headerType, bool drawWindow)
        {
            List<Visual3D> beam3D = new List<Visual3D>();

            beam3D.Add(new DefaultLights());

            // Preview units: members are 150 long with a 5 by 12 section, 0.2 apart; drawing
            // starts at Z 100, which is also the height of the frame posts.
            double _LENGTH = 150;
            double _B = 5;
            double _H = 12;
            double _OFFSET = 0.2;

            Point3D _originalCENTER = new Point3D(0, 0, 100);
            Point3D _currentCENTER = _originalCENTER;



            // The window frame is drawn only for wall frames and when requested.
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame && drawWindow)
            {
                var glass = new BoxVisual3D();
                glass.Width = 0.5;
                // Glass height is 100 - 2.5 = 97.5, centered at Z 52.5, so it spans 3.75 to
                // 101.25. The posts are 100 tall, centered at the same Z and at X ±75, the two
                // ends of the 150 length.
                glass.Height = 100 - _B / 2;
                glass.Length = _LENGTH;
                glass.Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z / 2 + _B / 2);
                glass.Fill = Brushes.LightSkyBlue;

                beam3D.Add(glass);

                var firstPost = new BoxVisual3D();
                firstPost.Width = 2;
                firstPost.Height = _originalCENTER.Z;
                firstPost.Length = 2;
                firstPost.Center = new Point3D(_currentCENTER.X + _LENGTH / 2, _currentCENTER.Y, _currentCENTER.Z / 2 + _B / 2);
                firstPost.Fill = Brushes.SaddleBrown;

                beam3D.Add(firstPost);

                var secondPost = new BoxVisual3D();
                secondPost.Width = 2;
                secondPost.Height = _originalCENTER.Z;
                secondPost.Length = 2;
                secondPost.Center = new Point3D(_currentCENTER.X - _LENGTH / 2, _currentCENTER.Y, _currentCENTER.Z / 2 + _B / 2);
                secondPost.Fill = Brushes.SaddleBrown;

                beam3D.Add(secondPost);

                var sillPlate = new BoxVisual3D();
                sillPlate.Width = 2;
                sillPlate.Height = 2;
                sillPlate.Length = _LENGTH;
                // The sill plate is 2 tall at Z 3.5, spanning 2.5 to 4.5; the top plate at Z 101.5
                // spans 100.5 to 102.5, so its top matches the post tops at 102.5.
                sillPlate.Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, _B/2 + 1);
                sillPlate.Fill = Brushes.SaddleBrown;

                beam3D.Add(sillPlate);

                var topPlate = new BoxVisual3D();
                topPlate.Width = 2;
                topPlate.Height = 2;
                topPlate.Length = _LENGTH;
                topPlate.Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, _originalCENTER.Z + 1.5);
                topPlate.Fill = Brushes.SaddleBrown;

                beam3D.Add(topPlate);
            }

            try
            {
                var colorBrush = GetBeamColorBrush();

                FrameSide side;
                int countInXDirection = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionFirst(headerType, out side);
                // With uprights, DrawHeaderX raises the center by 2.5 + 6 + 0.2 = 8.7, to Z 108.7.
                // The uprights are 12 tall and span 102.7 to 114.7.
                _currentCENTER = DrawHeaderX(beam3D, _LENGTH, _B, _H, _OFFSET, _currentCENTER, side, countInXDirection);

                if (countInXDirection > 0)
                {
                    // Adds 6 - 2.5 = 3.5, to 112.2, so the first flat box below is placed at 112.2
                    // + 5.2 = 117.4. It spans 114.9 to 119.9, 0.2 above the upright tops. Without
                    // uprights, the first flat box sits at 105.2.
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (_H / 2 - _B / 2));
                }

                int countInYDirection = OpeningHeaderTypeUtils.GetCountInYDirectionFirst(headerType);

                // Flat boxes are 12 wide and 5 tall. Each one is raised by 5.2 from the previous
                // center, and its center becomes the new running point.
                for (int i = 0; i < countInYDirection; i++)
                {
                    var box = new BoxVisual3D();
                    box.Width = _H;
                    box.Height = _B;
                    box.Length = _LENGTH;
                    box.Center = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (_B + _OFFSET));
                    _currentCENTER = box.Center;
                    box.Fill = colorBrush;

                    beam3D.Add(box);

                    var l = new LinesVisual3D();

                }

                int countInXDirectionSecond = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionSecond(headerType, out side);
                // The second upright group again rises 8.7 above the running point; after a flat
                // box at 117.4 it is centered at 126.1, spanning 120.1 to 132.1.
                _currentCENTER = DrawHeaderX(beam3D, _LENGTH, _B, _H, _OFFSET, _currentCENTER, side, countInXDirectionSecond);

                if (countInXDirectionSecond > 0)
                {
                    // Together these add 6 + 2.5 + 0.2 = 8.7, to 134.8, the center of a 5 tall
                    // flat box resting 0.2 above uprights whose top is at 132.1.
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + _H / 2);
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (_B / 2  + _OFFSET));
                }
                else if(countInXDirection >0)
                {
                    // When only the first upright group exists, the point rises by 2.5 + 1.7 = 4.2
                    // instead.
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (_B / 2 + 1.7));
                }

                
                int countInYDirectionSecond = OpeningHeaderTypeUtils.GetCountInYDirectionSecond(headerType);

                // With a first upright group, the second flat group uses a height of 3, so those
                // boxes are 3 tall and 3.2 apart.
                if (countInXDirection > 0)
                {
                    _B = 3;
                }
                for (int i = 0; i < countInYDirectionSecond; i++)
                {
                    // The first box of this group is placed at the running point itself, and only
                    // the later ones step upward.
                    if (i != 0)
                    {
                        _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (_B + _OFFSET));
                    }
                    var box = new BoxVisual3D();
                    box.Width = _H;
                    box.Height = _B;
                    box.Length = _LENGTH;
                    box.Center = _currentCENTER;
                    box.Fill = colorBrush;

                    beam3D.Add(box);
                }   
            }
            catch
            {
            }
            return beam3D;
        }

        /// <summary>
        /// Steel tools get light slate gray and all others sandy brown; every header box is filled
        /// this way.
        /// </summary>
        private static SolidColorBrush GetBeamColorBrush()
        {
            var colorBrush = Brushes.SandyBrown;

            if (GLOBAL_STATE.IsSteelTool())
            {
                colorBrush = Brushes.LightSlateGray;
            }

            return colorBrush;
        }

        /// <summary>
        /// Adds countInXDirection upright boxes, 5 wide in Y and 12 tall, all at one Z and spread
        /// across Y by side. It returns the raised center instead of the last box position, so
        /// callers keep stacking on the group's centerline. A count of zero adds nothing and
        /// returns the input point unchanged. isSill lowers the group instead of raising it; the
        /// calls shown use the default.
        /// </summary>
        private static Point3D DrawHeaderX(List<Visual3D> beam3D, double _LENGTH, double _B, double _H, double _OFFSET, Point3D _currentCENTER, FrameSide side, int countInXDirection, bool isSill = false)
        {
            if (countInXDirection > 0)
            {
                if (isSill)
                {
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z - ((_B / 2 + _H / 2) + _OFFSET));
                }
                else
                {
                    _currentCENTER = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z + (_B / 2 + _H / 2) + _OFFSET);
                }
            }
            Point3D crP = _currentCENTER;
            for (int i = 0; i < countInXDirection; i++)
            {
                switch (side)
                {
                    case FrameSide.Left:
                        // Y is the center minus (3.5 - 5.2 × i): i = 0 gives -3.5, flush with the
                        // -6 edge of a 12 wide flat box. i = 1 gives +1.7 and i = 2 gives +6.9.
                        // Right mirrors this toward +Y.
                        crP = new Point3D(_currentCENTER.X, _currentCENTER.Y - (_H / 2 - _B / 2 - _B * i - i * _OFFSET), _currentCENTER.Z);
                        break;
                    case FrameSide.Right:
                        crP = new Point3D(_currentCENTER.X, _currentCENTER.Y + (_H / 2 - _B / 2 - _B * i - i * _OFFSET), _currentCENTER.Z);
                        break;
                    case FrameSide.Sided:
                        // With more than two members, the first two sit at ±1.7 × 3.5 = ±5.95 and
                        // every later one at the center. With two or fewer, index 0 sits at +3.5
                        // and all others at -3.5.
                        if (countInXDirection > 2)
                        {
                            if (i == 0)
                            {
                                crP = new Point3D(_currentCENTER.X, _currentCENTER.Y + 1.7 * (_H / 2 - _B / 2), _currentCENTER.Z);
                            }else if (i == 1)
                            {
                                crP = new Point3D(_currentCENTER.X, _currentCENTER.Y - 1.7 * (_H / 2 - _B / 2), _currentCENTER.Z);
                            }
                            else
                            {
                                crP = new Point3D(_currentCENTER.X, _currentCENTER.Y, _currentCENTER.Z);
                            }
                        }
                        else
                        if (i == 0)
                        {
                            crP = new Point3D(_currentCENTER.X, _currentCENTER.Y + (_H / 2 - _B / 2), _currentCENTER.Z);
                        }
                        else
                        {
                            crP = new Point3D(_currentCENTER.X, _currentCENTER.Y - (_H / 2 - _B / 2), _currentCENTER.Z);
                        }
                        break;
                    case FrameSide.Center:
                        // Index 0 sits at +2.5 and index 1 at -2.5; later indices keep the
                        // previous position.
                        if (i == 0)
                        {
                            crP = new Point3D(_currentCENTER.X, _currentCENTER.Y + _B / 2, _currentCENTER.Z);
                        }
                        else if(i == 1)
                        {
                            crP = new Point3D(_currentCENTER.X, _currentCENTER.Y - _B / 2, _currentCENTER.Z);
                        }
                        break;

                }
                var box = new BoxVisual3D();
                box.Width = _B;
                box.Height = _H;
                box.Length = _LENGTH;
                box.Center = new Point3D(crP.X, crP.Y, crP.Z);
                
                box.Fill = GetBeamColorBrush();

                beam3D.Add(box);

            }

            return _currentCENTER;
        }
    }
}
