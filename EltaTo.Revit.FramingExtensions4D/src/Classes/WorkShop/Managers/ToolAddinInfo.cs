/*
 * Holds the Revit AddInId set at construction, which derived classes pass when registering or
 * unregistering their updaters.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

public class ToolAddinInfo
{
    #region Attributes
    private AddInId _currentAddInId;
    #endregion

    #region Properties
    public AddInId CurrentAddInId
    {
        get => _currentAddInId;
        set => _currentAddInId = value;
    }
    #endregion

    #region Constructors
    public ToolAddinInfo(AddInId addinId)
    {
        CurrentAddInId = addinId;
    }
    #endregion
}
