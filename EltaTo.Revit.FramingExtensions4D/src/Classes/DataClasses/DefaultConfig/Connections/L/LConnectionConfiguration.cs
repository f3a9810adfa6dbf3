/*
 * Defines the configuration type for one L connection case; it adds no members and its constructor
 * only calls the ConnectionConfigurationByHostTypes base constructor.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;

public class LConnectionConfiguration : ConnectionConfigurationByHostTypes
{
    #region Constructors

    public LConnectionConfiguration() : base()
    {
    }
    #endregion Constructors
}
