using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Insertion;
using EltaTo.Revit.InsertExtensions.Model.Base;

namespace EltaTo.Revit.InsertExtensions.Model.Connection;

/// <summary>
/// The element a point detail is connected to.
/// </summary>
public class ConnectionToElement
{
    public ConnectionToElement(Element connectTo)
    {
        ConnectTo = connectTo;
    }

    public Element ConnectTo { get; }

    /// <summary>
    /// Once the detail stands in its place, a connection that joins it to the element takes over
    /// the connected element's parameters.
    /// </summary>
    public void InitializeConnectionToElement(ElementHost host, PointDetailInsertion insertion, ConnectionType connectionType)
    {
        if (insertion?.Detail != null && ConnectTo != null && connectionType.IsConnection())
        {
            CopyParametersFromConnectToElement(ConnectTo, insertion.Detail);
        }
    }

    /// <summary>
    /// Writes the connected element's parameter values into the detail's parameters of the same
    /// name that it can write.
    /// </summary>
    public static void CopyParametersFromConnectToElement(Element connectTo, Element detail)
    {
        foreach (var parameter in connectTo.GetOrderedParameters().Where(p => p.HasValue))
        {
            detail.SetParameterValue(parameter.Definition.Name, parameter.GetParameterValue());
        }
    }
}
