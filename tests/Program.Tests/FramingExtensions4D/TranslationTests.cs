/*
 * Checks that TranslationManager looks up screen texts by key and returns an unknown key
 * unchanged.
 */
using EltaTo.Revit.FramingExtensions4D.Translation;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class TranslationTests
    {
        [Fact]
        public void ScreenTextsAreReadFromThePartsResourcesAndUnknownKeysShowThemselves()
        {
            Assert.Equal("Align:", TranslationManager.Instance.Translate("alignLabel"));
            Assert.Equal("noSuchCaptionKey", TranslationManager.Instance.Translate("noSuchCaptionKey"));
        }
    }
}
