// Stand-in for WPF's System.Windows.Media.Imaging.BitmapImage (see the project file), made from a stream as the ribbon
// buttons' images are (WPF has BitmapSource between it and ImageSource). Cached on load, the image's encoded bytes are
// read at the end of its initialisation, so its maker may close the stream; nothing decodes or renders them.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        private byte[] _content;

        public BitmapCacheOption CacheOption { get; set; }

        public Stream StreamSource { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (CacheOption != BitmapCacheOption.OnLoad || StreamSource == null)
                return;
            using (var content = new MemoryStream())
            {
                StreamSource.CopyTo(content);
                _content = content.ToArray();
            }
        }
    }
}
