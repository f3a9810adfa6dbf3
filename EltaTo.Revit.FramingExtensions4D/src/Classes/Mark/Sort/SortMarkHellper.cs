/*
 * Runs XML sort-mark configurations over a list of Revit elements. Both methods deserialize each
 * given file into a configuration and set the name of the parameter that receives the sort mark.
 * They then apply every loaded configuration in turn to the same elements, regenerating the
 * document after each so the next run sees the written values. The first method takes the elements
 * directly and names the parameter after the file path; the second obtains them from a provider
 * built by a factory and takes the name from the configuration itself.
 */
#region Namespaces

using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;

using System.Linq;
using Document = Autodesk.Revit.DB.Document;
using XmlResult = EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

public static class SortMarkHellper
{
    /// <summary>
    /// A null sortElements makes the Count check throw. The exception is caught and the method
    /// returns Failed.
    /// </summary>
    public static Result SortMarkByXml(Document doc,List<string> xmlPaths, List<Element> sortElements = null)
    {
        try
        {
            // A null or empty path list does nothing and returns Succeeded.
            if (xmlPaths != null && xmlPaths.Count > 0)
            {
                

                    List<XmlResult.SMConfig> xmlConfigs = new List<XmlResult.SMConfig>();

                    foreach (string xmlPath in xmlPaths)
                    {
                        // Files that do not deserialize to a configuration are skipped; all the
                        // others are loaded before the element list is looked at.
                        XmlResult.SMConfig xmlConfig =
                        AppDomainUtils.ApplicationData.DeserializeXml(typeof(XmlResult.SMConfig), xmlPath) as XmlResult.SMConfig;

                        if (xmlConfig != null)
                        {
                            // The sort-mark parameter name is derived from the file path rather
                            // than read from the file.
                            xmlConfig.PredefinedParameters.ParameterSortMark.InternalName = XmlResult.SMConfig.GetParameterNameFormFileNameWAllPlus(xmlPath);
                        xmlConfigs.Add(xmlConfig);
                        }

                    }

                    // An empty element list returns Failed, as do caught exceptions. Every other
                    // path returns Succeeded.
                    if (sortElements.Count == 0)
                    {
                        return Result.Failed;
                    }

                    List<Element> reportedElements = new List<Element>();
                    foreach (XmlResult.SMConfig xmlConfig in xmlConfigs)
                    {
                        // Each configuration receives its own copy of the element list.
                        SMNumbering.SortMarkElements(
                            new DocumentContainer(new UIApplication(doc.Application), false, true),
                            sortElements.ToList(), xmlConfig, out reportedElements);
                        doc.RegenerateDocument();
                    }
 
            }
        }
        catch
        {
            return Result.Failed;
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Elements are requested only when there is at least one path; a null or empty element list
    /// skips all the work and returns Succeeded.
    /// </summary>
    public static Result SortMarkByXmlAndElementsProvider(Document doc, List<string> xmlPaths, IFactory<IValueProvider<Document, List<Element>>> elementsProviderFactory)
    {
        try
        {
            if (xmlPaths != null && xmlPaths.Count > 0)
            {


                List<Element> sortElements = elementsProviderFactory.Construct().Provide(doc);
                if (!sortElements.IsNullOrEmptyIList())
                {
                    List<XmlResult.SMConfig> xmlConfigs = new List<XmlResult.SMConfig>();

                    foreach (string xmlPath in xmlPaths)
                    {
                        XmlResult.SMConfig xmlConfig =
                            AppDomainUtils.ApplicationData.DeserializeXml(typeof(XmlResult.SMConfig), xmlPath) as XmlResult.SMConfig;

                        if (xmlConfig != null)
                        {
                            // Here the parameter name comes from the configuration's own
                            // configuration parameter.
                            xmlConfig.PredefinedParameters.ParameterSortMark.InternalName = xmlConfig.ConfigurationParameter.InternalName;
                            xmlConfigs.Add(xmlConfig);
                        }

                    }

                    if (sortElements.Count == 0)
                    {
                        return Result.Failed;
                    }

                    List<Element> reportedElements = new List<Element>();
                    foreach (XmlResult.SMConfig xmlConfig in xmlConfigs)
                    {
                        SMNumbering.SortMarkElements(
                            new DocumentContainer(new UIApplication(doc.Application), false, true),
                            sortElements.ToList(), xmlConfig, out reportedElements);
                        doc.RegenerateDocument();
                    }
                }

            }
        }
        catch
        {
            //
        }

        return Result.Succeeded;
    }

}
