/*
 * Checks the two links kept between a mirrored wall and its source. The original's provider adds
 * each mirrored host id on every write, while the mirrored host's provider keeps only the latest
 * original id. Clearing the data, or never writing it, makes Provide return null.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The links a mirrored frame host keeps to the host it was mirrored from, and back.</summary>
    public class MirrorTests
    {
        private readonly Document doc = new Document();

        [Fact]
        public void The_original_host_keeps_every_host_mirrored_from_it_and_forgets_them_when_cleared()
        {
            var original = new Wall(doc);
            var provider = new MirrorHostInfoProvider();

            // The two writes to the same wall add to the list in call order rather than replacing
            // each other.
            provider.SetValue(original, new MirrorHostInfo("mirror-1"));
            provider.SetValue(original, new MirrorHostInfo("mirror-2"));

            Assert.Equal(new[] { "mirror-1", "mirror-2" }, provider.Provide(original).MirroredFromThis);

            provider.ClearPersistedData(original);

            Assert.Null(provider.Provide(original));
        }

        [Fact]
        public void A_mirrored_host_points_back_to_the_last_host_it_was_mirrored_from()
        {
            var mirrored = new Wall(doc);
            var provider = new MirroredFrameHostInfoProvider();

            provider.SetValue(mirrored, new MirroredFrameHostInfo("original-1"));
            // The second write replaces the first, so only "original-2" is left.
            provider.SetValue(mirrored, new MirroredFrameHostInfo("original-2"));

            Assert.Equal("original-2", provider.Provide(mirrored).OriginalHost);
            // A wall that was never written to gives null, not an empty info.
            Assert.Null(provider.Provide(new Wall(doc)));
        }
    }
}
