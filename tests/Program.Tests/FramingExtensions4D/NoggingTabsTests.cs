using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;
using GongSolutions.Wpf.DragDrop;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The nogging tabs of the framing configuration window, as the window makes them of a frame's
    /// nogging rows: one tab a row, one switch for all rows, the edits read back into the rows and
    /// the tabs ordered by dragging. The rows hold no block of members: a block's tab takes the
    /// window's event aggregator, a member of the WPF window, which Mono can't load.
    /// </summary>
    public class NoggingTabsTests
    {
        private readonly Document doc = new Document();

        private NoggingInfoVmsManager Tabs(List<NoggingSettings> rows, FrameNoggingsManagers frame = null) =>
            new NoggingInfoVmsManager(rows, frame, StudType.NoggingStud, "Nogging", null, false, frame != null, doc,
                new BeamTypesCahce(), ConfigurationType.Wood, StructuralMaterialType.Wood);

        private static ObservableCollectionEx<RuleParameterExtended> Rules(NoggingInfoVmsManager tabs, int index) =>
            ((NoggingInfoVM)tabs.ViewModels[index]).RuleParameters;

        [Fact]
        public void Each_row_is_a_tab_sharing_one_insert_switch_and_the_edits_are_written_back_to_the_rows()
        {
            var first = new NoggingInfo { InsertNoggings = false };
            var second = new NoggingInfo();
            var tabs = Tabs(new List<NoggingSettings> { new NoggingSettings { Settings = first }, new NoggingSettings(), new NoggingSettings { Settings = second } });

            // The row without settings has no tab.
            Assert.Equal(new[] { 0, 1 }, tabs.ViewModels.Cast<NoggingInfoVM>().Select(x => x.Index));
            Assert.True(tabs.insertNoggings_Rule.GetValueBoolean());
            Assert.All(tabs.ViewModels, x => Assert.Same(tabs.insertNoggings_Rule, ((NoggingInfoVM)x).RuleParameters.FindParameter("insertNoggings")));

            tabs.insertNoggings_Rule.ValueString = "False";
            Rules(tabs, 1).SetValueStringForParameter("rotateBySlope", "False");
            Rules(tabs, 0).SetValueStringForParameter("ruleCrossVerticalCripple", "True");
            tabs.UpdateFromRuleParameters(doc);

            Assert.False(first.InsertNoggings || second.InsertNoggings);
            Assert.True(first.RotateBySlope);
            Assert.False(second.RotateBySlope);
            Assert.True(first.CrossVerticalCrippleStuds);
            Assert.False(second.CrossVerticalCrippleStuds);
        }

        [Fact]
        public void A_dragged_tab_moves_its_row_in_the_frame_and_its_configuration_and_keeps_its_edits()
        {
            // The row without settings ("-") has no tab and keeps its place among the others.
            var rows = new[] { "a", null, "b", "c" }
                .Select(x => new NoggingSettings { Settings = x == null ? null : new NoggingInfo { GroupName = x } }).ToList();
            var frame = new FrameNoggingsManagers { Managers = rows.Select(x => new NoggingsManager(x)).ToList() };
            var tabs = Tabs(rows, frame);
            string Order(IEnumerable<NoggingSettings> r) => string.Concat(r.Select(x => x.Settings?.GroupName ?? "-"));

            tabs.Drop(new TabDrop(tabs.ViewModels[2], tabs.ViewModels, 0));
            Assert.Equal("ca-b", Order(rows));
            Assert.Equal("ca-b", Order(frame.Managers.Select(x => x.Settings)));
            Assert.Equal(new[] { 0, 1, 2 }, tabs.ViewModels.Cast<NoggingInfoVM>().Select(x => x.Index));

            // Dropped after itself, a tab goes to the place before the drop point.
            tabs.Drop(new TabDrop(tabs.ViewModels[0], tabs.ViewModels, 3));
            Assert.Equal("a-bc", Order(rows));
            // Anything else dropped leaves the tabs alone.
            tabs.Drop(new TabDrop("text", tabs.ViewModels, 0));
            Assert.Equal("a-bc", Order(frame.Managers.Select(x => x.Settings)));

            Rules(tabs, 1).SetValueStringForParameter("rotateBySlope", "False");
            tabs.UpdateFromRuleParameters(doc);
            Assert.Equal(new bool?[] { true, null, false, true }, rows.Select(x => x.Settings?.RotateBySlope));
        }

        private class TabDrop : IDropInfo
        {
            public TabDrop(object data, IEnumerable target, int insertIndex)
            {
                Data = data;
                TargetCollection = target;
                InsertIndex = insertIndex;
            }

            public object Data { get; }

            public object TargetItem => null;

            public IEnumerable TargetCollection { get; }

            public int InsertIndex { get; }
        }
    }
}
