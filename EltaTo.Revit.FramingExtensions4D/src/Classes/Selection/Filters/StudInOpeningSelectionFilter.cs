/*
 * Accepts family instances of an allowed category whose stud info names an opening. That opening
 * must either resolve to an element of a valid opening category in the document or have an id that
 * contains LINEAR. Every other case returns false, including any exception while reading stud info
 * or looking up the opening, and references are always refused.
 */
using System;
using System.Linq;
using System.Windows.Media.Animation;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class StudInOpeningSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                    return false;

                if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong())) return false;

                if (element is FamilyInstance)
                {
                    FamilyInstance stud = element as FamilyInstance;

                    try
                    {
                        // HasStudInfo is checked before GetStudInfoFromElement. The inner try
                        // stops a failure in reading or resolving the opening id from escaping as
                        // an exception.
                        if (StudInfo.HasStudInfo(stud))
                        {
                            try
                            {
                                string uid = StudInfo.GetStudInfoFromElement(stud).OpeningUID;
                                if (!string.IsNullOrWhiteSpace(uid))
                                {
                                    // The uid is first resolved to an element in the same
                                    // document. Only when that element is not of a valid opening
                                    // category is the id tested as text.
                                    if (GlobalOpeningSettings.IsValidOpeningCategory(CollectorUtils.GetElement(element.Document, uid)))
                                        return true;
                                    
                                    // linear opening
                                    else
                                    {
                                        if (uid.Contains("LINEAR"))
                                            return true;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }

                    return false;
                }
                return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
