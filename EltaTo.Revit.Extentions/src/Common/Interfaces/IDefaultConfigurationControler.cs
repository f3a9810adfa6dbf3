/*
 * Contract for controllers that reset to defaults, expose an event and add default configurations
 * to a table.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IDefaultConfigurationControler
    {
        void SetDefault();
        event EventHandler ExternalEventHandler;
        void AddDefaultConfigurations(ref DataTable dt);

    }
}
