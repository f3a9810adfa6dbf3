/*
 * Lists sort-mark configuration kinds (marking, QR code, barcode), each with a localized caption
 * key and fallback text.
 */
using EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    public enum SmConfigType
    {
        [Localized("globalCaptionMark", "Mark")]
        Marking,
        [Localized("globalCaptionQrCode", "QR Code")]
        QrCode,
        [Localized("globalCaptionBarcode", "Barcode")]
        Barcode,
    }
}
