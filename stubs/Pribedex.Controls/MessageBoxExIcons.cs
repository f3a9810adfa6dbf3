// Stand-in for the message box library Pribedex.Controls: MessageBoxExIcons, the system icons of
// the extended message box. Each icon is made once, so callers can tell them by reference; icons
// of the same system picture (Asterisk and Information, Hand and Error, Exclamation and Warning)
// are the same instance.
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Pribedex.Controls
{
    public static class MessageBoxExIcons
    {
        private static readonly Dictionary<Icon, ImageSource> Images = new Dictionary<Icon, ImageSource>();

        public static ImageSource Asterisk => From(SystemIcons.Asterisk);
        public static ImageSource Information => From(SystemIcons.Information);
        public static ImageSource Hand => From(SystemIcons.Hand);
        public static ImageSource Error => From(SystemIcons.Error);
        public static ImageSource Exclamation => From(SystemIcons.Exclamation);
        public static ImageSource Warning => From(SystemIcons.Warning);
        public static ImageSource Question => From(SystemIcons.Question);
        public static ImageSource Shield => From(SystemIcons.Shield);
        public static ImageSource WinLogo => From(SystemIcons.WinLogo);
        public static ImageSource Application => From(SystemIcons.Application);

        private static ImageSource From(Icon icon)
        {
            lock (Images)
            {
                if (!Images.TryGetValue(icon, out var image))
                {
                    image = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    image.Freeze();
                    Images[icon] = image;
                }
                return image;
            }
        }
    }
}
