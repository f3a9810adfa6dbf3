using System;

using Autodesk.Revit.DB;

using EltaTo.ElementUtils;

using EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class ViewConfigItem
    {
        /// <summary>
        /// 200915 IF: new feature has been added - if 'name' is already used for other view - 'other name' will be generated to set to 'view'
        /// </summary>
        /// <param name="view"></param>
        /// <param name="name"></param>
        /// <param name="viewNamePrefix"></param>
        /// <param name="tryToSetOtherNameIfFailedToSetPassedOne"></param>
        public bool SetViewName(View view, string name, string viewNamePrefix = "", bool tryToSetOtherNameIfFailedToSetPassedOne = false, bool addErrorsToLog = true)
        {
            // Any exception thrown while renaming or logging is swallowed and the method returns
            // false, as when the name check below fails.
            try
            {
                // A null view counts as success, so callers can pass an optional view without
                // checking it first.
                if(view==null)
                {
                    return true;
                }

                // Nothing is renamed when prefix plus name is empty or whitespace, and that case
                // also returns true.
                if (!string.IsNullOrWhiteSpace(viewNamePrefix + name))
                {
                    string setName = name;
                    if (tryToSetOtherNameIfFailedToSetPassedOne)
                    {
                        // Candidates are tried as prefix + name first, then base + " " + counter,
                        // for at most 50 attempts.
                        string newviewName = name;
                        string z = newviewName;
                        // Trailing digits are stripped so that a counter replaces an existing
                        // number instead of being appended to it. For example "Section 3" gives
                        // the base "Section ", which then yields "Section 1", "Section 2" and so
                        // on.
                        while (z.Length > 0 && Char.IsDigit(z[z.Length - 1]))
                        {
                            z = z.Substring(0, z.Length - 1);
                        }
                        for (int i = 1; i <= 50; i++)
                        {
                            try
                            {
                                view.SetViewName(viewNamePrefix + newviewName);
                                // Success is judged by reading the name back rather than by the
                                // absence of an exception.
                                if (view.GetViewName() == (viewNamePrefix + newviewName))
                                {
                                    setName = newviewName;
                                    break;
                                }
                                else
                                {
                                    // This reads the last character of the stripped base. A name
                                    // made only of digits leaves that base empty, so this throws,
                                    // the catch falls back to name + i, and it throws again on
                                    // every later pass.
                                    if (z[z.Length - 1] != ' ')
                                        z = z + " ";
                                    // The counter i is the attempt number, so the first rename
                                    // retry uses suffix 1.
                                    newviewName = z + i;
                                }
                            }
                            catch { newviewName = name + i; }
                        }
                    }
                    else
                    {
                        // Without retries only the exact name is tried, and a failure here is
                        // caught by the outer catch.
                        view.SetViewName(viewNamePrefix + name);
                    }
                    //06.02.2015 BS : Wenn view name (ev mit einem anderem name) nicht gesetzt werden konnte.
                    if (view.GetViewName() != (viewNamePrefix + setName))
                    {
                        // After a retry has succeeded, this compares against the name that was
                        // actually set, so a view renamed to an alternative such as "Section 1"
                        // is reported as success.
                        if(addErrorsToLog)
                        {
                            AssemblyErrorLoger
                                .Log(ReportItemType.SettingAssemblyViewNameFailed,
                                         view,
                                         string.Format(Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnSettingAssemblyViewNameFailed),
                                        viewNamePrefix + name));
                        }

                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
