/*
 * Tests check EnumHelper. ToList pairs each enum value with a caption: the localized text if there
 * is one, else the LocalizationKey default text, else the member name. GetDescription returns an
 * empty string for null and the number for a value the enum does not define.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Enums;
using EltaTo.Wpf.Extensions.Attributes;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class EnumHelperTests
    {
        /// <summary>
        /// Left has a key with default text, while Right has no attribute and falls back to its
        /// name.
        /// </summary>
        public enum Side
        {
            [LocalizationKey("labelSideLeft", "Left side")]
            Left,
            Right,
        }

        [Fact]
        public void EnumValuesAreListedWithTheirCaptions()
        {
            // ToList returns an untyped sequence, so the test casts each entry to a pair.
            var list = EnumHelper.ToList(typeof(SmConfigType)).Cast<KeyValuePair<Enum, string>>().ToList();

            Assert.Equal(new Enum[] { SmConfigType.Marking, SmConfigType.QrCode, SmConfigType.Barcode }, list.Select(x => x.Key));
            Assert.Equal(new[] { "Mark", "QR Code", "Barcode" }, list.Select(x => x.Value));
        }

        [Fact]
        public void ALocalizationKeyIsUsedWhenNoLocalizedCaptionIsThereAndTheNameLast()
        {
            var list = EnumHelper.ToList(typeof(Side)).Cast<KeyValuePair<Enum, string>>().Select(x => x.Value);

            Assert.Equal(new[] { "Left side", "Right" }, list);
            Assert.Equal("2 decimal places", EnumHelper.GetDescription(RoundingDigits.Two));
            // Null gives an empty string, not an exception.
            Assert.Equal("", EnumHelper.GetDescription(null));
            // 7 is not a defined RoundingDigits member, so its number is returned as text.
            Assert.Equal("7", EnumHelper.GetDescription((RoundingDigits)7));
        }
    }
}
