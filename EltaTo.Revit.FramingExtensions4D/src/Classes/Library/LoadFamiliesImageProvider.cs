/*
 * Returns a pack URI to the load-families image, built from the tool frame host string and the
 * configuration prefix, only when the 2020 library system images apply; otherwise it returns null.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Library
{
    public class LoadFamiliesImageProvider
    {
        public string Provide()
        {
                if (GLOBAL_STATE.IsNew2020LibrarySystemImages())
                {
                    return string.Format("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\LoadFamilies\\{0}+\\{1}.png", GLOBAL_STATE.GetToolFrameHostString(), GLOBAL_PARAMETERS.CONF_PREFIX);
                } 

            return null;
        }
    }
}
