/*
 * Gathers fabrication hanger definitions from one or more Revit models and picks out a connector
 * manager's primary or secondary connector. The list overloads call the per-model overloads and
 * flatten their results. Hanger buttons are found by walking every loaded fabrication service
 * through GetHangersInService. Exceptions are swallowed, so callers receive an empty or partial
 * list instead of an error.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

public static class TestFabrication
{
    public static List<ElementType> GetFabricationHangerTypes(
        List<Document> docs)
    {
        var markersToReturn = new List<ElementType>();
        try
        {
            // A failing model already yields an empty list from its own overload. The outer catch
            // covers a null docs list, which leaves the result empty.
            markersToReturn =
                docs.SelectMany(GetFabricationHangerTypes)
                    .ToList();
        }
        catch
        {
        }

        return markersToReturn;
    }

    public static List<ElementType> GetFabricationHangerTypes(
        Document doc)
    {
        var markersToReturn = new List<ElementType>();
        try
        {
            // Only elements in the fabrication hanger category that are FabricationPartType are
            // returned. Any exception gives an empty list.
            return
                doc.GetElementTypesOfCategory(BuiltInCategory.OST_FabricationHangers)
                    .Where(x => x is FabricationPartType)
                    .Cast<ElementType>()
                    .ToList();
        }
        catch
        {
        }

        return markersToReturn;
    }

    public static List<FabricationServiceButton> GetHangerButtons(
        List<Document> docs)
    {
        var markersToReturn = new List<FabricationServiceButton>();
        try
        {
            foreach (var doc in docs)
            {
                try
                {
                    markersToReturn.AddRange(GetHangerButtons(doc));
                }
                catch
                {
                }
            }
        }
        catch
        {
        }

        return markersToReturn;
    }

    public static List<FabricationServiceButton> GetHangerButtons(
        Document doc)
    {
        // The per-model overload has no try/catch, so a model without a usable fabrication
        // configuration throws here and the list overload skips that model.
        return FabricationConfiguration.GetFabricationConfiguration(doc)
                                       .GetAllLoadedServices()
                                       .SelectMany(x =>
                                                       GetHangersInService(x).ToList()).ToList();
    }

    /// <summary>
    /// Lazily yields a service's hanger buttons palette by palette, and within each palette button
    /// by button, in index order. Null buttons and buttons not flagged IsAHanger are skipped, and a
    /// null service yields nothing.
    /// </summary>
    public static IEnumerable<FabricationServiceButton> GetHangersInService(
        FabricationService service)
    {
        if (service != null)
        {
            for (int i = 0; i < service.PaletteCount; i++)
            {
                for (int j = 0; j < service.GetButtonCount(i); j++)
                {
                    var serviceButton = service.GetButton(i, j);
                    if (serviceButton != null)
                    {
                        if (serviceButton.IsAHanger)
                        {
                            yield return serviceButton;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the first connector, in the manager's enumeration order, whose MEP connector info is
    /// marked primary, or null when none is.
    /// </summary>
    public static Connector GetPrimaryConnector(
        ConnectorManager cm)
    {
        foreach(Connector c in cm.Connectors)
        {
            var info = c.GetMEPConnectorInfo();
            if(info.IsPrimary)
            {
                return c;
            }
        }

        return null;
    }
    /// <summary>
    /// Same scan as GetPrimaryConnector, matching the secondary flag instead.
    /// </summary>
    public static Connector GetSecondaryConnector(
        ConnectorManager cm)
    {
        foreach(Connector c in cm.Connectors)
        {
            var info = c.GetMEPConnectorInfo();
            if(info.IsSecondary)
            {
                return c;
            }
        }

        return null;
    }
}
