/*
 * Checks that a custom join's cut settings survive an XML round trip through Serializer. It also
 * checks that XML carrying one CutEndsType element, with no separate start and end elements, is
 * read with that value on both ends.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Utilities.SerializationUtils;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The cut settings of a custom join, as a configuration saves and reads them.</summary>
    public class CutSettingsPersistenceTests
    {
        [Fact]
        public void Cut_settings_read_back_keep_their_cut_types()
        {
            // The constructor takes the overall cut type and then the start cut type. The end type
            // is set afterwards so that start and end differ.
            var saved = new CustomCutSettings(BridgingCutType.BridgingElementCutsOtherElements, BridgingCutType.NoCut)
            {
                CutEndType = BridgingCutType.OtherElementsCutsBridgingElement
            };

            var read = (CustomCutSettings)Serializer.DeserializeXml(Serializer.SerializeXml(saved), typeof(CustomCutSettings), false);

            Assert.Equal(BridgingCutType.BridgingElementCutsOtherElements, read.CutType);
            Assert.Equal(BridgingCutType.NoCut, read.CutStartType);
            Assert.Equal(BridgingCutType.OtherElementsCutsBridgingElement, read.CutEndType);
            // The start is NoCut and the end is OtherElementsCutsBridgingElement, so the ends are
            // not equal.
            Assert.False(read.IsSeparateEndsCutEqual());
        }

        [Fact]
        public void Cut_settings_saved_before_separate_ends_take_the_cut_type_of_both_ends()
        {
            // Only the overall type and the shared ends type are present; there is no start or end
            // element.
            const string older = "<CustomCutSettings><CutType>NoCut</CutType><CutEndsType>OtherElementsCutsBridgingElement</CutEndsType></CustomCutSettings>";

            var read = (CustomCutSettings)Serializer.DeserializeXml(older, typeof(CustomCutSettings), false);

            Assert.Equal(BridgingCutType.OtherElementsCutsBridgingElement, read.CutStartType);
            Assert.Equal(BridgingCutType.OtherElementsCutsBridgingElement, read.CutEndType);
            // Both ends match each other but not the overall NoCut, so this check is false.
            Assert.False(read.IsCutTypeAndSeparateEndsEqual());
        }
    }
}
