/*
 * Deletes face-hosted detail instances tied to a picked stud or plate, all inside one "Delete"
 * transaction. If the picked element is itself face-hosted and its host is a family instance, the
 * work moves to that host and removes its face-hosted instances of the same family symbol.
 * Otherwise it removes every face-hosted instance found on the picked element. Exceptions are
 * swallowed, and the transaction is still committed.
 */
using System.Linq;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public static class AdditionalDetailsDeleter
    {
        public static void DeleteOnVertical(UIDocument uiDoc, FamilyInstance element)
        {
            var trans = new Transaction(uiDoc.Document, "Delete");
            try
            {
                trans.Start();
                if (element.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face)
                {
                    if (element.GetHost() is FamilyInstance instance)
                    {   // element within section must also be deleted
                        // The filters keep family instances that are face-hosted and share the
                        // picked element's symbol, so the picked element and its same-type
                        // siblings on the host are removed together.
                        instance.GetHostedElements(x => x.GetHostElement()).FindAll(x => x is FamilyInstance).Cast<FamilyInstance>().ToList().FindAll(x => x.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face).ToList().FindAll(x => x.Symbol.Id == element.Symbol.Id).ToList()
                            .Cast<Element>().ToList().DeleteElements(uiDoc.Document);
                    }
                }
                else
                {
                    element.GetHostedElements(x => x.GetHostElement()).FindAll(x => x is FamilyInstance).Cast<FamilyInstance>().ToList().FindAll(x => x.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face).Cast<Element>().ToList().DeleteElements(uiDoc.Document);
                }

                uiDoc.RefreshActiveView();
            }
            catch
            {
            }
            finally
            {
                try
                {
                    // Commit sits in finally so deletions made before an exception are kept; if
                    // Start or Commit itself throws, the exception is swallowed.
                    trans.Commit();
                }
                catch
                {
                }
            }
        }
    }
}
