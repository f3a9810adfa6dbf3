using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Copies the host's shared (ERP) parameters onto the framing members made for it, when the
    /// tool settings ask for parameters to be copied from the host.
    /// </summary>
    public class ErpParametersCopier
    {
        private readonly FramingHost _framingHost;

        private readonly bool _copyParameters;

        public ErpParametersCopier(FramingHost framingHost, bool copyParameters)
        {
            _framingHost = framingHost;
            _copyParameters = copyParameters;
        }

        /// <summary>
        /// Each shared parameter of the host with a value goes into the member's parameter of the
        /// same name; members without it, or with it read-only, are left as they are.
        /// </summary>
        public void Copy(Element element)
        {
            var host = _framingHost?.DirectFrameHost;
            if (!_copyParameters || host == null || element == null)
            {
                return;
            }

            foreach (Parameter hostParameter in host.Parameters)
            {
                if (hostParameter.IsShared && hostParameter.HasValue)
                {
                    hostParameter.SetParameterValue(element.LookupParameter(hostParameter.Definition.Name));
                }
            }
        }
    }
}
