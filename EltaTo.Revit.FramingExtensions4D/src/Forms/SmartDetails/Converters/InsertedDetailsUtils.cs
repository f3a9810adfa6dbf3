/*
 * Collects the Revit elements that smart-detail configurations have placed on given host elements.
 * The single-element overload reads the host's persisted detail info and walks each inserted
 * configuration and each of its rules. It asks each rule for its details in the host's document.
 * The list overload flattens those results across many hosts.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    using EltaTo.CollectionExtensions;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.Linq;

    public static class InsertedDetailsUtils
    {
        public static List<Element> GetInsertedElements(Element element)
        {
            // When the host has no HostInfo, the null-conditional skips the walk and an empty list
            // is returned.
            var infoVar = Maybe<SmartDetailHost>.Some(IHInfo.GetPersisteDetailHost(element));
            var insertedElements = new List<Element>();
            infoVar.Do(
                info =>
                {
                    info.HostInfo?.GetAllInsertedConfigurations().ForEach(insertedConfig =>
                    {
                        insertedConfig.InsertedElementsToHost.ForEach(rule =>
                        {
                            // Each entry adds the details of its own rule, so every detail of a
                            // configuration is listed once.
                            insertedElements.AddRange(rule.GetInsertedDetails(element.Document));
                        });
                    });
                });
            
            return insertedElements;
        }

        public static List<Element> GetInsertedElements(List<Element> elements)
        {
            var insertedElements = new List<Element>();
            // A null input gives an empty list, not null.
            if (elements != null)
            {
                insertedElements = elements
                    .SelectMany(GetInsertedElements) //2025.0.5 return not doulbe collection
                    .ToList();
            }

            return insertedElements;
        }
    }
}
