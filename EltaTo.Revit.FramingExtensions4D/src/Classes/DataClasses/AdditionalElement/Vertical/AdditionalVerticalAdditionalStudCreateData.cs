/*
 * Creation data for an additional stud that records an end segment as well as the inherited start
 * segment. Copying from settings runs the base copy first, then repeats a reflection copy over
 * this type's fields, and any field that fails is skipped silently.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using System.Reflection;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class AdditionalVerticalAdditionalStudCreateData : AdditionalVerticalCreateData
    {
        public LineBeamAndSegmentUID EndSegment  { get; set; }
      

        public AdditionalVerticalAdditionalStudCreateData()
        {
        }
      
        public AdditionalVerticalAdditionalStudCreateData(AdditionalVerticalInfo additionalVerElementSettings)
        {
            CopyFieldsFrom(additionalVerElementSettings);
        }

        /// <summary>
        /// When the source is a plain AdditionalVerticalInfo, GetValue throws for fields declared
        /// on this subclass, such as the EndSegment backing field. The inner catch skips them and
        /// EndSegment keeps its current value. The value is copied only when the source is an
        /// instance of this type.
        /// </summary>
        public  override void CopyFieldsFrom(AdditionalVerticalInfo additionalVerElementSettings)
        {
            try
            {
             
                base.CopyFieldsFrom(additionalVerElementSettings);
                var sourceFields = typeof(AdditionalVerticalAdditionalStudCreateData).GetFields(
                    BindingFlags.NonPublic
                    | BindingFlags.Instance
                    | BindingFlags.Public
                );

                foreach (var fieldInfo in sourceFields)
                {
                    try
                    {
                        fieldInfo.SetValue(this, fieldInfo.GetValue(additionalVerElementSettings));
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns its argument unchanged, so crossing openings is allowed exactly for additional
        /// support studs.
        /// </summary>
        public static bool IsAllowedToCrossOpenings(bool isAdditionalSupportStud)
        {
            return isAdditionalSupportStud;
        }

     
    }
}
