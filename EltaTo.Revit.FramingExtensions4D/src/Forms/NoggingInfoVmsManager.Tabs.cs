using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// One tab a nogging row (horizontal, vertical or free vertical noggings): the row's settings,
    /// its two arrays and the block of members it is made of. The rows are a configuration's, or,
    /// where a frame is edited, those of the frame's nogging managers, which stand in step with
    /// its configuration's rows. The one rule insertNoggings_Rule, shown on every tab, puts the
    /// noggings of all rows in or leaves them out.
    /// </summary>
    public partial class NoggingInfoVmsManager : INotifyPropertyChanged, IDropTarget
    {
        private readonly List<NoggingSettings> _rows;
        private readonly FrameNoggingsManagers _frameManagers;
        private readonly StudType _studType;
        private readonly string _tag;
        private readonly TypesFilter _filter;
        private readonly bool _extendEnds;
        private readonly bool _isInstanceConfiguration;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamCache;
        private readonly ConfigurationType _ct;
        private readonly StructuralMaterialType _mt;
        private readonly List<Action<Document>> _updaters = new List<Action<Document>>();

        public NoggingInfoVmsManager(List<NoggingSettings> rows, FrameNoggingsManagers frameManagers, StudType studType, string tag,
            TypesFilter filter, bool extendEnds, bool isInstanceConfiguration, Document doc, BeamTypesCahce beamCache,
            ConfigurationType ct, StructuralMaterialType mt)
        {
            _rows = rows ?? new List<NoggingSettings>();
            _frameManagers = frameManagers;
            _studType = studType;
            _tag = tag;
            _filter = filter;
            _extendEnds = extendEnds;
            _isInstanceConfiguration = isInstanceConfiguration;
            _doc = doc;
            _beamCache = beamCache;
            _ct = ct;
            _mt = mt;
            Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The tabs of the rows, in the order of the rows.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> ViewModels { get; } =
            new ObservableCollectionEx<IRuleParameterExtendedProvider>();

        /// <summary>
        /// Whether the noggings of the rows are put in: on while any row puts its noggings in.
        /// </summary>
        public RuleParameterExtended insertNoggings_Rule { get; private set; }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The rows the tabs are made of: the frame's managers' where a frame is edited.
        /// </summary>
        private List<NoggingSettings> GetRows()
        {
            var rows = _frameManagers?.Managers != null ? _frameManagers.Managers.Select(x => x.Settings) : _rows;
            return rows.Where(x => x?.Settings != null).ToList();
        }

        /// <summary>
        /// Makes the tabs anew from the rows, after a row was added or moved.
        /// </summary>
        public void Refresh()
        {
            var rows = GetRows();
            ViewModels.Clear();
            _updaters.Clear();
            insertNoggings_Rule = RuleParameterExtended.CreateBooleanParameter("insertNoggings",
                FramingLocalizationUtils.GetString("globalCaptionInsertNoggings", "Insert noggings"), rows.Any(x => x.Settings.InsertNoggings));
            for (int i = 0; i < rows.Count; i++)
            {
                ViewModels.Add(CreateTab(rows[i], i));
            }
        }

        private NoggingInfoVM CreateTab(NoggingSettings row, int index)
        {
            var settings = row.Settings;
            var tab = new NoggingInfoVM(null) { Index = index, TAG = _tag, GroupName = _tag, StudsType = _studType };
            var rules = tab.RuleParameters;
            rules.Add(insertNoggings_Rule);
            rules.Add(RuleParameterExtended.CreateBooleanParameter("rotateBySlope",
                FramingLocalizationUtils.GetString("globalCaptionRotateBySlope", "Rotate by slope"), settings.RotateBySlope));
            rules.Add(RuleParameterExtended.CreateBooleanParameter("ruleUseShortNoggings",
                FramingLocalizationUtils.GetString("globalCaptionUseShortNoggings", "Use short noggings"), settings.UseShortNoggings));
            rules.Add(NoggingInfoVM.CreateUseShortNoggings(settings.BayType));
            rules.Add(settings.Array1.CreateRuleParameters(_studType, settings.RotateBySlope, _doc, "", _ct));
            rules.Add(settings.Array2.CreateRuleParameters(_studType, settings.RotateBySlope, _doc, "", _ct, "2"));
            rules.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossVerticalCripple",
                FramingLocalizationUtils.GetString("globalCaptionCrossVerticalCripple", "Cross vertical cripples"), settings.CrossVerticalCrippleStuds));
            rules.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossDiagonalCripple",
                FramingLocalizationUtils.GetString("globalCaptionCrossDiagonalCripple", "Cross diagonal cripples"), settings.CrossDiagonalCrippleStuds));
            rules.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossTopToStud",
                FramingLocalizationUtils.GetString("globalCaptionCrossTopToStud", "Cross sloped top and bottom studs"), settings.CrossTopBottomToStud));
            rules.Add(RuleParameterExtended.CreateEnumParameter("ruleFrameHostStructuralFilter",
                FramingLocalizationUtils.GetString("globalCaptionFrameHostStructuralFilter", "Hosts"), settings.StructuralFilter));
            rules.Add(RuleParameterExtended.CreateEnumParameter("ruleDiagonalNoggingPlacementType",
                FramingLocalizationUtils.GetString("globalCaptionDiagonalNoggingPlacementType", "Diagonal noggings"),
                (settings.DiagonalSettings ?? new DiagonalNoggingSettings()).PlacementType));

            row.Block ??= new NoggingBlock();
            var updateBlock = row.Block.Block == null ? null : AddBlockTab(row.Block, rules);
            _updaters.Add(d =>
            {
                settings.InsertNoggings = insertNoggings_Rule.GetValueBoolean();
                settings.RotateBySlope = rules.UpdateBoolean("rotateBySlope", settings.RotateBySlope);
                settings.UseShortNoggings = rules.UpdateBoolean("ruleUseShortNoggings", settings.UseShortNoggings);
                settings.BayType = rules.UpdateEnum("BayType", settings.BayType);
                settings.Array1.UpdateFromRuleParameters(rules, d);
                settings.Array2.UpdateFromRuleParameters(rules, d, "2");
                NoggingInfoVM.UpdateRuleCrossVerticalCripple(settings, rules);
                NoggingInfoVM.UpdateRuleCrossDiagonalCripple(settings, rules);
                NoggingInfoVM.UpdateRuleCrossTopBottomSlopedStud(settings, rules);
                NoggingInfoVM.UpdateRuleFrameHostStructuralFilterRule(rules, settings);
                NoggingInfoVM.UpdateDiagonalNoggingPlacementTypRule(rules, settings);
                updateBlock?.Invoke();
            });
            return tab;
        }

        /// <summary>
        /// The tab of the row's block of members, shown inside the row's tab; hands back how the
        /// block the tab ends with is put back into the row.
        /// </summary>
        private Action AddBlockTab(NoggingBlock block, ObservableCollectionEx<RuleParameterExtended> rules)
        {
            var vm = new CustomJoinVmBase(block.Block, _extendEnds, _studType, _isInstanceConfiguration, _filter, _doc, true,
                MainWindow.EventAggregator, null) { TAG = _tag, GroupName = _tag };
            vm.CreateCustomJoinRuleParameters(_beamCache, _ct, _mt, _isInstanceConfiguration);
            rules.Add(new RuleParameterExtended
            {
                ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider> { vm },
                ToolTipDescription = "TabsInTab"
            });
            return () =>
            {
                vm.UpdateCustomJoinParameters();
                block.Block = vm.CustomConnection;
            };
        }

        /// <summary>
        /// Reads the rows of every tab back into its nogging row; lengths in the document's units.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var updater in _updaters)
            {
                updater(doc);
            }
        }

        /// <summary>
        /// Lets the nogging tabs of the tab control be dragged to another place among them, the
        /// rows following their tabs, or stops it.
        /// </summary>
        public void EnableDisableDragDropOrderingWithRows(TabControl tabControl, bool enable)
        {
            EnableDisableDragDropOrdering(tabControl, enable);
            if (tabControl != null)
            {
                GongSolutions.Wpf.DragDrop.DragDrop.SetDropHandler(tabControl, enable ? this : null);
            }
        }

        /// <summary>
        /// A tab dropped at another place among the tabs: the tab is moved there and its row with
        /// it (in the frame's managers and in its configuration's rows alike); anything else
        /// dropped is left alone.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var from = ViewModels.IndexOf(dropInfo?.Data as IRuleParameterExtendedProvider);
            if (from < 0)
            {
                return;
            }

            if (!ReferenceEquals(dropInfo.TargetCollection, ViewModels))
            {
                // The tab control shows a list of its own: the tab is moved there too.
                new DefaultDropHandler().Drop(dropInfo);
            }

            var to = dropInfo.InsertIndex > from ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;
            MoveRow(from, Math.Max(0, Math.Min(to, ViewModels.Count - 1)));
        }

        /// <summary>
        /// Moves a row to another place among the rows, its tab with it; the tabs are numbered
        /// anew by their places.
        /// </summary>
        public void MoveRow(int from, int to)
        {
            if (from == to)
            {
                return;
            }

            // The row goes to the place of the row whose tab it takes, rows without settings (and
            // without tabs) staying where they are among the others.
            var rows = GetRows();
            var settings = rows[from];
            var target = rows[to];
            Move(_rows, _rows.IndexOf(settings), _rows.IndexOf(target));
            if (_frameManagers?.Managers != null)
            {
                Move(_frameManagers.Managers, _frameManagers.Managers.FindIndex(x => x.Settings == settings),
                    _frameManagers.Managers.FindIndex(x => x.Settings == target));
            }

            ViewModels.Move(from, to);
            for (int i = 0; i < ViewModels.Count; i++)
            {
                ((NoggingInfoVM)ViewModels[i]).Index = i;
            }

            var updater = _updaters[from];
            _updaters.RemoveAt(from);
            _updaters.Insert(to, updater);
        }

        private static void Move<T>(List<T> list, int from, int to)
        {
            if (from < 0 || to < 0 || from >= list.Count || to >= list.Count)
            {
                return;
            }

            var item = list[from];
            list.RemoveAt(from);
            list.Insert(to, item);
        }
    }
}
