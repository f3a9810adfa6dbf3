/*
 * Builds a floating WPF window whose command list runs roof and panel split operations on the
 * RoofSplitManager passed to the constructor. The constructor creates every menu item in code and
 * binds each item's width to the ActualWidth of the command list. It then collects the items, with
 * separators between groups, into ManagerMenuItems. Each click handler disables the command list
 * and hands a lambda to the manager's TaskExecutor; RunTask wraps the lambda and calls the
 * matching _Task method. Every _Task method opens a transaction on DocH named after the clicked
 * item's header, calls one manager operation, commits with a flag taken from the result, and
 * re-enables the list. The join and split-with-offset commands start themselves again for as long
 * as their operation reports a change.
 */
using Ac.Mui;
using EltaTo.RoofSplit.Forms;
using EltaTo.RoofSplit.SplitManager;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Wpf.Controls.CustomControls;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;
using EltaTo.Wpf.Controls.Forms;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Extensions.Converters;
using EltaTo.Wpf.Preload;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Binding = System.Windows.Data.Binding;
using Line = Autodesk.Revit.DB.Line;

namespace EltaTo.RoofSplit.Forms
{
    /// <summary>
    /// Interaction logic for WindowFloatingSplitMenu.xaml
    /// </summary>
    public partial class WindowFloatingSplitMenu : Window
    {
        public string ModelessDomainName = "";

        private bool _loaded;
        /// <summary>
        /// Assigned once in the constructor and never reassigned in this class. Every command and
        /// settings handler below reaches the document and the split logic through it, and the
        /// SplitManager property exposes it with no setter.
        /// </summary>
        private RoofSplitManager _splitManager = null;
        /// <summary>
        /// Starts as an empty list. InitMenuItems appends the menu items and separators to it while
        /// the window is being constructed.
        /// </summary>
        private List<Control> _managerMenuItems = new List<Control>();
        public RoofSplitManager SplitManager
        {
            get { return _splitManager; }           
        }
        public List<Control> ManagerMenuItems
        {
            get { return _managerMenuItems; }
            // Assigning a new list replaces the whole collection. By the time a caller holding the
            // window can reach this setter, InitMenuItems has already filled the original list, so
            // those items are dropped along with it.
            set { _managerMenuItems = value; }
        }

        /// <summary>
        /// Construction order matters: the manager must be stored and the markup loaded before the
        /// menu items are built. The window then becomes its own DataContext, and finally the title
        /// and width are set from the current localization.
        /// </summary>
        internal WindowFloatingSplitMenu(RoofSplitManager manager)
        {
            // Runs before InitializeComponent, so it completes before any markup for this window
            // is loaded.
            Preloader.Load();

            _splitManager = manager;

            // Must come before InitMenuItems. InitMenuItems uses the listViewCommands element,
            // which comes from the markup, as the source of its width binding. If called earlier,
            // that field would still be null.
            InitializeComponent();

            InitMenuItems();

            // Making the window its own DataContext lets binding paths in the markup resolve
            // against this window's public properties, such as ManagerMenuItems and SplitManager.
            this.DataContext = this;

            this.Title = Localization.GetString("cFloatingMenu");
            // Width depends only on the language code. "fr" gives 490, and any other value, for
            // example "en" or "de", gives 340.
            this.Width = Localization.Language == "fr" ? 490 : 340;
        }

        #region INIT MENU

        /// <summary>
        /// Creates each command item with the same pattern: a Name, a CustomTooltip made of a title
        /// string and a tooltip string from Localization, a Header from the same key as the title,
        /// a fixed Padding, the shared width binding and a Click handler. It then appends the items
        /// to ManagerMenuItems in display order.
        /// </summary>
        void InitMenuItems()
        {
            // One Binding object is shared by all items. SetBinding applies it to each item
            // separately, so every item's Width follows listViewCommands.ActualWidth one way,
            // through the ActualWidthCalculate converter, whenever the list is resized.
            Binding binding = new Binding("ActualWidth");
            binding.Mode = BindingMode.OneWay;
            binding.Source = listViewCommands;
            binding.Converter = new ActualWidthCalculate();

            // The Header set here becomes the transaction name later. Each _Task method reads the
            // clicked item's Header and passes its text to StartTransaction.
            MenuItem cSplitRoofSettings = new MenuItem()
            {
                Name = "cSplitRoofSettings",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitRoofSettings"), Localization.GetString("cSplitRoofSettingsToolTip")),
                Header = Localization.GetString("cSplitRoofSettings"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitRoofSettings.SetBinding(MenuItem.WidthProperty, binding);
            // The handlers take EventArgs rather than RoutedEventArgs. Method-group conversion to
            // the Click event's RoutedEventHandler still works because delegate parameters are
            // contravariant and RoutedEventArgs derives from EventArgs.
            cSplitRoofSettings.Click += cSplitRoofSettings_Click;    

            MenuItem cSplitRoof = new MenuItem()
            {
                Name = "cSplitRoof",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitRoof"), Localization.GetString("cSplitRoofToolTip")),
                Header = Localization.GetString("cSplitRoof"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitRoof.SetBinding(MenuItem.WidthProperty, binding);
            cSplitRoof.Click += cSplitRoof_Click;

            MenuItem cSplitRoofSide = new MenuItem()
            {
                Name = "cSplitRoofSide",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitRoofSide"), Localization.GetString("cSplitRoofSideToolTip")),
                Header = Localization.GetString("cSplitRoofSide"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitRoofSide.SetBinding(MenuItem.WidthProperty, binding);
            cSplitRoofSide.Click += cSplitRoofSide_Click;

            MenuItem cSplitPanelSettings = new MenuItem()
            {
                Name = "cSplitPanelSettings",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelSettings"), Localization.GetString("cSplitPanelSettingsToolTip")),
                Header = Localization.GetString("cSplitPanelSettings"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelSettings.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelSettings.Click += cSplitPanelSettings_Click;

            MenuItem cSplitRoofBySegments = new MenuItem()
            {
                Name = "cSplitRoofBySegments",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitRoofBySegments"), Localization.GetString("cSplitRoofBySegmentsToolTip")),
                Header = Localization.GetString("cSplitRoofBySegments"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitRoofBySegments.SetBinding(MenuItem.WidthProperty, binding);
            cSplitRoofBySegments.Click += cSplitRoofBySegments_Click;

            MenuItem cSplitRoofFaceBySegments = new MenuItem()
            {
                Name = "cSplitRoofFaceBySegments",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitRoofFaceBySegments"), Localization.GetString("cSplitRoofFaceBySegmentsToolTip")),
                Header = Localization.GetString("cSplitRoofFaceBySegments"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitRoofFaceBySegments.SetBinding(MenuItem.WidthProperty, binding);
            cSplitRoofFaceBySegments.Click += cSplitRoofFaceBySegments_Click;

            MenuItem cUpdateSplitRoofBySegments = new MenuItem()
            {
                Name = "cUpdateSplitRoofBySegments",
                ToolTip = new CustomTooltip(Localization.GetString("cUpdateSplitRoofBySegments"), Localization.GetString("cUpdateSplitRoofBySegmentsToolTip")),
                Header = Localization.GetString("cUpdateSplitRoofBySegments"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cUpdateSplitRoofBySegments.SetBinding(MenuItem.WidthProperty, binding);
            cUpdateSplitRoofBySegments.Click += cUpdateSplitRoofBySegments_Click;

            MenuItem cUpdateSplitRoofFaceBySegments = new MenuItem()
            {
                Name = "cUpdateSplitRoofFaceBySegments",
                ToolTip = new CustomTooltip(Localization.GetString("cUpdateSplitRoofFaceBySegments"), Localization.GetString("cUpdateSplitRoofFaceBySegmentsToolTip")),
                Header = Localization.GetString("cUpdateSplitRoofFaceBySegments"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cUpdateSplitRoofFaceBySegments.SetBinding(MenuItem.WidthProperty, binding);
            cUpdateSplitRoofFaceBySegments.Click += cUpdateSplitRoofFaceBySegments_Click;

            MenuItem cModifyRoofSidePanelsLayout = new MenuItem()
            {
                Name = "cModifyRoofSidePanelsLayout",
                ToolTip = new CustomTooltip(Localization.GetString("cModifyRoofSidePanelsLayout"), Localization.GetString("cModifyRoofSidePanelsLayoutToolTip")),
                Header = Localization.GetString("cModifyRoofSidePanelsLayout"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cModifyRoofSidePanelsLayout.SetBinding(MenuItem.WidthProperty, binding);
            cModifyRoofSidePanelsLayout.Click += cModifyRoofSidePanelsLayout_Click;

            MenuItem cSplitPanelByMiddle = new MenuItem()
            {
                Name = "cSplitPanelByMiddle",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelByMiddle"), Localization.GetString("cSplitPanelByMiddleToolTip")),
                Header = Localization.GetString("cSplitPanelByMiddle"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelByMiddle.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelByMiddle.Click += cSplitPanelByMiddle_Click;

            MenuItem cSplitPanelByMaximalSpacing = new MenuItem()
            {
                Name = "cSplitPanelByMaximalSpacing",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelByMaximalSpacing"), Localization.GetString("cSplitPanelByMaximalSpacingToolTip")),
                Header = Localization.GetString("cSplitPanelByMaximalSpacing"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelByMaximalSpacing.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelByMaximalSpacing.Click += cSplitPanelByMaximalSpacing_Click;

            MenuItem cSplitPanelByArrayFromMiddle = new MenuItem()
            {
                Name = "cSplitPanelByArrayFromMiddle",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelByArrayFromMiddle"), Localization.GetString("cSplitPanelByArrayFromMiddleToolTip")),
                Header = Localization.GetString("cSplitPanelByArrayFromMiddle"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelByArrayFromMiddle.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelByArrayFromMiddle.Click += cSplitPanelByArrayFromMiddle_Click;

            MenuItem cSplitPanelByMiddleAndArray = new MenuItem()
            {
                Name = "cSplitPanelByMiddleAndArray",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelByMiddleAndArray"), Localization.GetString("cSplitPanelByMiddleAndArrayToolTip")),
                Header = Localization.GetString("cSplitPanelByMiddleAndArray"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelByMiddleAndArray.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelByMiddleAndArray.Click += cSplitPanelByMiddleAndArray_Click;

            MenuItem cSplitPanelByFirstToSecondWithOffset = new MenuItem()
            {
                Name = "cSplitPanelByFirstToSecondWithOffset",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelByFirstToSecondWithOffset"), Localization.GetString("cSplitPanelByFirstToSecondWithOffsetToolTip")),
                Header = Localization.GetString("cSplitPanelByFirstToSecondWithOffset"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelByFirstToSecondWithOffset.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelByFirstToSecondWithOffset.Click += cSplitPanelByFirstToSecondWithOffset_Click;

            MenuItem cSplitPanelByFirstToSecond = new MenuItem()
            {
                Name = "cSplitPanelByFirstToSecond",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelByFirstToSecond"), Localization.GetString("cSplitPanelByFirstToSecondToolTip")),
                Header = Localization.GetString("cSplitPanelByFirstToSecond"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelByFirstToSecond.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelByFirstToSecond.Click += cSplitPanelByFirstToSecond_Click;

            MenuItem cSplitPanelFromBothEnds = new MenuItem()
            {
                Name = "cSplitPanelFromBothEnds",
                ToolTip = new CustomTooltip(Localization.GetString("cSplitPanelFromBothEnds"), Localization.GetString("cSplitPanelFromBothEndsToolTip")),
                Header = Localization.GetString("cSplitPanelFromBothEnds"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cSplitPanelFromBothEnds.SetBinding(MenuItem.WidthProperty, binding);
            cSplitPanelFromBothEnds.Click += cSplitPanelFromBothEnds_Click;

            MenuItem cJoinPanels = new MenuItem()
            {
                Name = "cJoinPanels",
                ToolTip = new CustomTooltip(Localization.GetString("cJoinPanels"), Localization.GetString("cJoinPanelsToolTip")),
                Header = Localization.GetString("cJoinPanels"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cJoinPanels.SetBinding(MenuItem.WidthProperty, binding);
            cJoinPanels.Click += cJoinPanels_Click;

            MenuItem cAllignOneByOne = new MenuItem()
            {
                Name = "cAllignOneByOne",
                ToolTip = new CustomTooltip(Localization.GetString("cAllignOneByOne"), Localization.GetString("cAllignSplitOneByOneToolTip")),
                Header = Localization.GetString("cAllignOneByOne"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cAllignOneByOne.SetBinding(MenuItem.WidthProperty, binding);
            cAllignOneByOne.Click += cAllignSplitOneByOne_Click;

            MenuItem cAllignSplitByOne = new MenuItem()
            {
                Name = "cAllignSplitByOne",
                ToolTip = new CustomTooltip(Localization.GetString("cAllignSplitByOne"), Localization.GetString("cAllignSplitByOneToolTip")),
                Header = Localization.GetString("cAllignSplitByOne"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cAllignSplitByOne.SetBinding(MenuItem.WidthProperty, binding);
            cAllignSplitByOne.Click += cAllignSplitByOne_Click;

            MenuItem cAllignSplitsByTwo = new MenuItem()
            {
                Name = "cAllignSplitsByTwo",
                ToolTip = new CustomTooltip(Localization.GetString("cAllignSplitsByTwo"), Localization.GetString("cAllignSplitsByTwoToolTip")),
                Header = Localization.GetString("cAllignSplitsByTwo"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cAllignSplitsByTwo.SetBinding(MenuItem.WidthProperty, binding);
            cAllignSplitsByTwo.Click += cAllignSplitsByTwo_Click;

            MenuItem cDeleteLayoutFromMainPanel = new MenuItem()
            {
                Name = "cDeleteLayoutFromMainPanel",
                ToolTip = new CustomTooltip(Localization.GetString("cDeleteLayoutFromMainPanel"), Localization.GetString("cDeleteLayoutFromMainPanelToolTip")),
                Header = Localization.GetString("cDeleteLayoutFromMainPanel"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cDeleteLayoutFromMainPanel.SetBinding(MenuItem.WidthProperty, binding);
            cDeleteLayoutFromMainPanel.Click += cDeleteLayoutFromMainPanel_Click;

            MenuItem cDeleteLayoutFromSide = new MenuItem()
            {
                Name = "cDeleteLayoutFromSide",
                ToolTip = new CustomTooltip(Localization.GetString("cDeleteLayoutFromSide"), Localization.GetString("cDeleteLayoutFromSideToolTip")),
                Header = Localization.GetString("cDeleteLayoutFromSide"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cDeleteLayoutFromSide.SetBinding(MenuItem.WidthProperty, binding);
            cDeleteLayoutFromSide.Click += cDeleteLayoutFromSide_Click;

            MenuItem cDeleteLayoutFromRoof = new MenuItem()
            {
                Name = "cDeleteLayoutFromRoof",
                ToolTip = new CustomTooltip(Localization.GetString("cDeleteLayoutFromRoof"), Localization.GetString("cDeleteLayoutFromRoofToolTip")),
                Header = Localization.GetString("cDeleteLayoutFromRoof"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cDeleteLayoutFromRoof.SetBinding(MenuItem.WidthProperty, binding);
            cDeleteLayoutFromRoof.Click += cDeleteLayoutFromRoof_Click;

            MenuItem cCreateAllSidePanels = new MenuItem()
            {
                Name = "cCreateAllSidePanels",
                ToolTip = new CustomTooltip(Localization.GetString("cCreateAllSidePanels"), Localization.GetString("cCreateAllSidePanelsToolTip")),
                Header = Localization.GetString("cCreateAllSidePanels"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cCreateAllSidePanels.SetBinding(MenuItem.WidthProperty, binding);
            cCreateAllSidePanels.Click += cCreateAllSidePanels_Click;

            MenuItem cCreateAllRoofPanels = new MenuItem()
            {
                Name = "cCreateAllRoofPanels",
                ToolTip = new CustomTooltip(Localization.GetString("cCreateAllRoofPanels"), Localization.GetString("cCreateAllRoofPanelsToolTip")),
                Header = Localization.GetString("cCreateAllRoofPanels"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cCreateAllRoofPanels.SetBinding(MenuItem.WidthProperty, binding);
            cCreateAllRoofPanels.Click += cCreateAllRoofPanels_Click;

            MenuItem cDeleteAllSidePanels = new MenuItem()
            {
                Name = "cDeleteAllSidePanels",
                ToolTip = new CustomTooltip(Localization.GetString("cDeleteAllSidePanels"), Localization.GetString("cDeleteAllSidePanelsToolTip")),
                Header = Localization.GetString("cDeleteAllSidePanels"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cDeleteAllSidePanels.SetBinding(MenuItem.WidthProperty, binding);
            cDeleteAllSidePanels.Click += cDeleteAllSidePanels_Click;

            MenuItem cDeleteAllRoofPanels = new MenuItem()
            {
                Name = "cDeleteAllRoofPanels",
                ToolTip = new CustomTooltip(Localization.GetString("cDeleteAllRoofPanels"), Localization.GetString("cDeleteAllRoofPanelsToolTip")),
                Header = Localization.GetString("cDeleteAllRoofPanels"),
                Padding = new System.Windows.Thickness(-20, 3, -45, 3)
            };
            cDeleteAllRoofPanels.SetBinding(MenuItem.WidthProperty, binding);
            cDeleteAllRoofPanels.Click += cDeleteAllRoofPanels_Click;
                        
            #region ADD 

            // Display order comes from the order of these Add calls, not from the order the items
            // were created above. The list opens with a Separator, and each further Separator
            // starts a new group: roof split, panel settings and face or segment split, update,
            // side layout, align, delete layout, panel split modes, and join.
            ManagerMenuItems.Add(new Separator());
            ManagerMenuItems.Add(cSplitRoofSettings);
            ManagerMenuItems.Add(cSplitRoofSide);
            ManagerMenuItems.Add(cSplitRoof);
            ManagerMenuItems.Add(new Separator());
            ManagerMenuItems.Add(cSplitPanelSettings);
            ManagerMenuItems.Add(cSplitRoofFaceBySegments);
            ManagerMenuItems.Add(cSplitRoofBySegments);
            ManagerMenuItems.Add(new Separator());          
            ManagerMenuItems.Add(cUpdateSplitRoofFaceBySegments);
            ManagerMenuItems.Add(cUpdateSplitRoofBySegments);
            ManagerMenuItems.Add(new Separator());
            ManagerMenuItems.Add(cModifyRoofSidePanelsLayout);
            ManagerMenuItems.Add(new Separator());
            ManagerMenuItems.Add(cAllignSplitByOne);
            ManagerMenuItems.Add(cAllignSplitsByTwo);
            ManagerMenuItems.Add(new Separator());
            ManagerMenuItems.Add(cDeleteLayoutFromMainPanel);
            ManagerMenuItems.Add(cDeleteLayoutFromSide);
            ManagerMenuItems.Add(cDeleteLayoutFromRoof);
            ManagerMenuItems.Add(new Separator());
            // Each item in this group selects a split mode by the handler wired to it. The SplitBy
            // value passed inside the handler decides the mode, not the item's name.
            ManagerMenuItems.Add(cSplitPanelByMiddle);
            ManagerMenuItems.Add(cSplitPanelByMaximalSpacing);
            ManagerMenuItems.Add(cSplitPanelByArrayFromMiddle);
            ManagerMenuItems.Add(cSplitPanelByMiddleAndArray);
            ManagerMenuItems.Add(cSplitPanelByFirstToSecondWithOffset);
            ManagerMenuItems.Add(cSplitPanelByFirstToSecond);
            ManagerMenuItems.Add(cSplitPanelFromBothEnds);
            ManagerMenuItems.Add(new Separator());
            ManagerMenuItems.Add(cJoinPanels);

            #endregion
            
            _loaded = true;
        }
        #endregion

        #region COMMANDS

        /// <summary>
        /// The two settings handlers call the manager directly on the click. They do not go through
        /// TaskExecutor, disable the list or open a transaction.
        /// </summary>
        public void cSplitRoofSettings_Click(object sender, EventArgs e)
        {
            _splitManager.OpenSplitRoofSettings();
        }
        public void cSplitPanelSettings_Click(object sender, EventArgs e)
        {
            _splitManager.OpenSplitPanelSettings();
        }
        /// <summary>
        /// Runs a queued command task. When it throws, its open transaction is rolled back and the
        /// list is enabled again before the exception goes on.
        /// </summary>
        private void RunTask(Action task)
        {
            // Only exceptions thrown while the task runs are caught here; the normal path returns
            // with no extra work.
            try
            {
                task();
            }
            catch
            {
                _splitManager.DocH.CommitTransaction(true);
                // On failure the _Task method never reaches its own re-enable line, so without
                // this the command list would stay disabled after an exception.
                listViewCommands.IsEnabled = true;
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers of TaskExecutor see the real failure.
                throw;
            }
        }
        /// <summary>
        /// The list is disabled on the click itself, before the task is handed to TaskExecutor, so
        /// no other command can be started from the list until the task re-enables it. The lambda
        /// captures sender and e, so the task later reads the clicked item from sender.
        /// </summary>
        public void cSplitRoof_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitRoof_Task(sender, e)));           
        }
        private void cSplitRoof_Task(object sender, EventArgs e)
        {
            // The transaction is named after the clicked item's Header text. Sender must be a
            // MenuItem: otherwise "as" yields null, the member access throws
            // NullReferenceException, and RunTask catches that exception.
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            // Called after StartTransaction, so any line styles it adds to the document are
            // created inside the transaction that was just opened. They are committed or handled
            // together with the split itself.
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);

            // LayoutSplitOptions is built fresh on every run from the two GLOBAL_SETTINGS flags,
            // so a change to either flag takes effect on the next click. This command pairs
            // SplitRoof with SideByFace.
            bool changed = _splitManager.SplitRoof(EltaTo.SplitExtentions.Enums.SplitType.SideByFace, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            // The flag is the negation of the result. If SplitRoof returns false,
            // CommitTransaction receives true, the same value RunTask passes on failure; if it
            // returns true, CommitTransaction receives false.
            _splitManager.DocH.CommitTransaction(!changed);

            // The list is only re-enabled after CommitTransaction has returned.
            listViewCommands.IsEnabled = true;
        }
        public void cSplitRoofBySegments_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitRoofBySegments_Task(sender, e)));
        }
        /// <summary>
        /// Same steps as the roof split above, but SplitRoof receives SegmentBySegment instead of
        /// SideByFace.
        /// </summary>
        private void cSplitRoofBySegments_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);

            bool changed = _splitManager.SplitRoof(EltaTo.SplitExtentions.Enums.SplitType.SegmentBySegment, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cSplitRoofSide_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitRoofSide_Task(sender, e)));
        }
        /// <summary>
        /// Uses SplitRoofByFace instead of SplitRoof, with SideByFace. The rest of the sequence
        /// (transaction, line styles, options, commit flag, re-enable) is unchanged.
        /// </summary>
        private void cSplitRoofSide_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);

            bool changed = _splitManager.SplitRoofByFace(EltaTo.SplitExtentions.Enums.SplitType.SideByFace, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cSplitRoofFaceBySegments_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitRoofFaceBySegments_Task(sender, e)));
        }
        /// <summary>
        /// Pairs SplitRoofByFace with SegmentBySegment, completing the four combinations of the two
        /// roof split methods and two split types.
        /// </summary>
        private void cSplitRoofFaceBySegments_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);

            bool changed = _splitManager.SplitRoofByFace(EltaTo.SplitExtentions.Enums.SplitType.SegmentBySegment, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }

        public void cUpdateSplitRoofBySegments_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cUpdateSplitRoofBySegments_Task(sender, e)));
        }
        /// <summary>
        /// The update commands pass only SegmentBySegment. This one calls UpdateSplitRoof; the face
        /// variant below calls UpdateSplitRoofByFace.
        /// </summary>
        private void cUpdateSplitRoofBySegments_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);

            bool changed = _splitManager.UpdateSplitRoof(EltaTo.SplitExtentions.Enums.SplitType.SegmentBySegment, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cUpdateSplitRoofFaceBySegments_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cUpdateSplitRoofFaceBySegments_Task(sender, e)));
        }
        private void cUpdateSplitRoofFaceBySegments_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);

            bool changed = _splitManager.UpdateSplitRoofByFace(EltaTo.SplitExtentions.Enums.SplitType.SegmentBySegment, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }


        /// <summary>
        /// These six handlers share cSplitPanelToPanels_Task and differ only in the SplitBy value
        /// they pass. This one passes ByCountAndOffsets.
        /// </summary>
        public void cSplitPanelToPanels_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelToPanels_Task(sender, e, EltaTo.SplitExtentions.Enums.SplitBy.ByCountAndOffsets)));
        }
        /// <summary>
        /// Passes ByMiddleAndArray. The cSplitPanelByMiddleAndArray handler below passes the
        /// separate value ByMiddleAndArrayFromMiddle.
        /// </summary>
        public void cSplitPanelByMiddle_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelToPanels_Task(sender, e, EltaTo.SplitExtentions.Enums.SplitBy.ByMiddleAndArray)));
        }
        public void cSplitPanelFromBothEnds_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelToPanels_Task(sender, e, EltaTo.SplitExtentions.Enums.SplitBy.FromBothEnds)));
        }
        public void cSplitPanelByMaximalSpacing_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            // Passes ByMaximalSpacingWhenNecessary as the split mode for the shared panel task.
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelToPanels_Task(sender, e, EltaTo.SplitExtentions.Enums.SplitBy.ByMaximalSpacingWhenNecessary)));
        }
        public void cSplitPanelByArrayFromMiddle_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelToPanels_Task(sender, e, EltaTo.SplitExtentions.Enums.SplitBy.ByArrayFromMiddle)));
        }
        public void cSplitPanelByMiddleAndArray_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelToPanels_Task(sender, e, EltaTo.SplitExtentions.Enums.SplitBy.ByMiddleAndArrayFromMiddle)));
        }

        /// <summary>
        /// Shared body for all SplitBy modes. It follows the same transaction, line-style, options
        /// and commit sequence as the roof commands, with SplitPanelToPanels as the operation.
        /// </summary>
        private void cSplitPanelToPanels_Task(object sender, EventArgs e, EltaTo.SplitExtentions.Enums.SplitBy splitBy)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);            
            var changed = _splitManager.SplitPanelToPanels(splitBy, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);
            

            listViewCommands.IsEnabled = true;
        }

        /// <summary>
        /// Starts true, so the first user click passes true to SplitPanelByFirstToSecondWithOffset.
        /// The task sets it to false while runs keep reporting changes and back to true once a run
        /// reports none.
        /// </summary>
        private bool showOffsetSettingForm = true;
        public void cSplitPanelByFirstToSecondWithOffset_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelByFirstToSecondWithOffset_Task(sender, e)));
        }
        private void cSplitPanelByFirstToSecondWithOffset_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            // The current value of showOffsetSettingForm is passed on each run. It is true on a
            // fresh click and false on each repeat that the task starts itself.
            var changed = _splitManager.SplitPanelByFirstToSecondWithOffset(showOffsetSettingForm, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;

            // Trace: the first click runs with true and returns changed, so the flag becomes false
            // and the command starts again. The second run uses false; if it returns unchanged,
            // the flag goes back to true and the loop ends, so the next user click starts with
            // true again.
            if (changed)
            {
                showOffsetSettingForm = false;
                // The repeat goes through the Click handler, so the list is disabled again and a
                // new task is handed to TaskExecutor. The same sender is reused, so each repeated
                // transaction gets the same header name.
                cSplitPanelByFirstToSecondWithOffset_Click(sender, e);
                return;
            }
            else
                showOffsetSettingForm = true;
        }
        public void cSplitPanelByFirstToSecond_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cSplitPanelByFirstToSecond_Task(sender, e)));
        }
        /// <summary>
        /// Calls SplitPanelBySelected with the current options. Unlike the offset variant, it runs
        /// once per click and never repeats itself.
        /// </summary>
        private void cSplitPanelByFirstToSecond_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            var changed = _splitManager.SplitPanelBySelected(new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }

        public void cModifyRoofSidePanelsLayout_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cModifyRoofSidePanelsLayout_Task(sender, e)));
        }
        /// <summary>
        /// ModifyRoofSidePanelsLayout takes no split options; only the transaction, line styles and
        /// commit flag follow the common pattern.
        /// </summary>
        private void cModifyRoofSidePanelsLayout_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            var changed = _splitManager.ModifyRoofSidePanelsLayout();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;            
        }

        public void cJoinPanels_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cJoinPanels_Task(sender, e)));
        }
        /// <summary>
        /// Each run opens its own transaction and commits it according to whether JoinPanels
        /// reported a change.
        /// </summary>
        private void cJoinPanels_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            var changed = _splitManager.JoinPanels();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;

            // Keeps re-issuing the command through its Click handler while JoinPanels returns
            // true. For example, two runs that return true followed by one that returns false give
            // three runs and three separate transactions.
            if (changed)
                cJoinPanels_Click(sender, e);
        }

        public void cAllignSplitOneByOne_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cAllignSplitOneByOne_Task(sender, e)));
        }
        /// <summary>
        /// The three align commands share AllignSplits and differ only in the AllignType passed.
        /// This one passes OneByOne.
        /// </summary>
        private void cAllignSplitOneByOne_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            var changed = _splitManager.AllignSplits(EltaTo.SplitExtentions.Enums.AllignType.OneByOne, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cAllignSplitByOne_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cAllignSplitByOne_Task(sender, e)));
        }
        private void cAllignSplitByOne_Task(object sender, EventArgs e)
        {
            // Passes SplitsByOne to AllignSplits together with the current options.
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            var changed = _splitManager.AllignSplits(EltaTo.SplitExtentions.Enums.AllignType.SplitsByOne, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cAllignSplitsByTwo_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cAllignSplitsByTwo_Task(sender, e)));
        }
        private void cAllignSplitsByTwo_Task(object sender, EventArgs e)
        {
            // Passes SplitsByTwo to AllignSplits together with the current options.
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            var changed = _splitManager.AllignSplits(EltaTo.SplitExtentions.Enums.AllignType.SplitsByTwo, new SplitExtentions.Models.LayoutSplitOptions(GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }

        public void cDeleteLayoutFromMainPanel_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cDeleteLayoutFromMainPanel_Task(sender, e)));
        }
        private void cDeleteLayoutFromMainPanel_Task(object sender, EventArgs e)
        {
            // Calls DeleteLayoutFromRegion, and creates line styles first like the split commands
            // do.
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            RoofSplitManager.CreateLineStylesForDesigner(_splitManager.DocH.Doc);
            var changed = _splitManager.DeleteLayoutFromRegion();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cDeleteLayoutFromSide_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cDeleteLayoutFromSide_Task(sender, e)));
        }
        /// <summary>
        /// Unlike the main-panel delete, this task and those that follow it do not call
        /// CreateLineStylesForDesigner. They only open the transaction, run the operation and
        /// commit.
        /// </summary>
        private void cDeleteLayoutFromSide_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            var changed = _splitManager.DeleteLayoutFromSide();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cDeleteLayoutFromRoof_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cDeleteLayoutFromRoof_Task(sender, e)));
        }
        private void cDeleteLayoutFromRoof_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            // Calls DeleteLayoutFromRoof; the commit flag is still taken from its result.
            var changed = _splitManager.DeleteLayoutFromRoof();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }

        public void cCreateRoofFromPanel_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cCreateRoofFromPanel_Task(sender, e)));
        }
        /// <summary>
        /// Calls CreateRoofFromPanel inside a transaction named after the sender's header, so
        /// sender must still be a MenuItem for this task to run.
        /// </summary>
        private void cCreateRoofFromPanel_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            var changed = _splitManager.CreateRoofFromPanel();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cCreateAllSidePanels_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cCreateAllSidePanels_Task(sender, e)));
        }
        private void cCreateAllSidePanels_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            // Calls CreateRoofPanelsForSide; the commit flag is the negation of its result.
            var changed = _splitManager.CreateRoofPanelsForSide();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cCreateAllRoofPanels_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cCreateAllRoofPanels_Task(sender, e)));
        }
        private void cCreateAllRoofPanels_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            // Calls CreateAllPanels; the commit flag is the negation of its result.
            var changed = _splitManager.CreateAllPanels();
            _splitManager.DocH.CommitTransaction(!changed);

            listViewCommands.IsEnabled = true;
        }
        public void cDeleteAllSidePanels_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cDeleteAllSidePanels_Task(sender, e)));
        }
        private void cDeleteAllSidePanels_Task(object sender, EventArgs e)
        {
            // DeleteRoof returns nothing that is used here, so the outcome cannot influence the
            // commit.
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            // CreateForType selects which group is deleted: SidePanels here and RoofPanels in the
            // roof-panel command.
            _splitManager.DeleteRoof(EltaTo.SplitExtentions.Enums.CreateForType.SidePanels);
            // The flag is always false here, whatever DeleteRoof did. The other commands compute
            // the flag from the operation's result instead.
            _splitManager.DocH.CommitTransaction(false);

            listViewCommands.IsEnabled = true;
        }
        public void cDeleteAllRoofPanels_Click(object sender, EventArgs e)
        {
            listViewCommands.IsEnabled = false;
            _splitManager.TaskExecutor.Execute(() => RunTask(() => cDeleteAllRoofPanels_Task(sender, e)));
        }
        private void cDeleteAllRoofPanels_Task(object sender, EventArgs e)
        {
            _splitManager.DocH.StartTransaction(((sender as MenuItem).Header).ToString());
            // Passes RoofPanels where the side-panel command passes SidePanels, then commits with
            // the same fixed false flag.
            _splitManager.DeleteRoof(EltaTo.SplitExtentions.Enums.CreateForType.RoofPanels);
            _splitManager.DocH.CommitTransaction(false);

            listViewCommands.IsEnabled = true;
        }

        #endregion  
        
        /// <summary>
        /// The body is empty and never sets e.Cancel, so closing the window is not cancelled here
        /// and nothing is released on close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }
    }
}
