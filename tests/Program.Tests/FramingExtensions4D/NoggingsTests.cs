using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// Noggings placed through openings take an opening's span only within the row's limits, and
    /// joined openings count as one span only for rows placed through openings.
    /// </summary>
    public class NoggingsTests
    {
        [Fact]
        public void ASpanTakesNoggingsOnlyWithinTheLimitsAndZeroMeansNoBound()
        {
            var limits = new NoggingLimits { MinimalLength = 2, MaximalLength = 6 };
            Assert.False(limits.AllowLength(1.5));
            Assert.True(limits.AllowLength(2));
            Assert.True(limits.AllowLength(6));
            Assert.False(limits.AllowLength(6.5));

            Assert.True(new NoggingLimits { MinimalLength = 2 }.AllowLength(100));
            Assert.True(new NoggingLimits { MaximalLength = 6 }.AllowLength(0.1));
        }

        [Fact]
        public void JoinedOpeningsAreOneSpanOnlyForRowsThroughOpenings()
        {
            Assert.True(new NoggingLimits { JoinOpenings = true, PlacementLimits = NoggingPlacementLimits.OnlyWindowsCat }.IsJoinOpeningsEnabled());
            Assert.False(new NoggingLimits { JoinOpenings = true, PlacementLimits = NoggingPlacementLimits.PlaceAnywhere }.IsJoinOpeningsEnabled());
            Assert.False(new NoggingLimits { JoinOpenings = false, PlacementLimits = NoggingPlacementLimits.OnlyOpenings }.IsJoinOpeningsEnabled());
        }
    }
}
