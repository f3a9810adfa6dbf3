/*
 * Copies shared parameter values from one stud of the frame onto every nogging beam of the frame
 * where the matching parameter is still empty. Copy picks the first frame beam that
 * BeamCreator.IsStudForFormulas accepts. It gathers that stud's shared, user-modifiable, writable
 * parameters that hold a value, and finds each one on a nogging by GUID. Parameter.Set changes the
 * model, so Copy must run inside an open Revit transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Horizontal noggings take the values the user gave the frame's studs: the shared
    /// parameters of a stud that the nogging has but holds no value in.
    /// </summary>
    public class ParameterCopierFromAnyStudInstanceToHorizonatalNoggings
    {
        private readonly TotalFrame _frame;

        private readonly Document _doc;

        public ParameterCopierFromAnyStudInstanceToHorizonatalNoggings(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Copy()
        {
            // Without such a stud there is nothing to copy from, and no nogging is touched.
            FamilyInstance stud = _frame.GetAllFrameBeams(_doc, false, false).FirstOrDefault(BeamCreator.IsStudForFormulas);
            if (stud == null)
            {
                return;
            }

            var values = stud.GetOrderedParameters().Where(x => x.IsShared && x.HasValue && x.UserModifiable && !x.IsReadOnly).ToList();
            foreach (FamilyInstance nogging in _frame.GetAllNoggingSegments().SelectMany(x => x.GetAllBeams(_doc)))
            {
                foreach (Parameter value in values)
                {
                    Parameter target = nogging.get_Parameter(value.GUID);
                    // A value already on the nogging is never overwritten. Read-only parameters
                    // and parameters with a different storage type are also left alone, since each
                    // Set call below writes the stud's storage type.
                    if (target == null || target.HasValue || target.IsReadOnly || target.StorageType != value.StorageType)
                    {
                        continue;
                    }

                    // Any other storage type, such as None, matches no case and is skipped.
                    switch (value.StorageType)
                    {
                        case StorageType.Double:
                            target.Set(value.AsDouble());
                            break;
                        case StorageType.Integer:
                            target.Set(value.AsInteger());
                            break;
                        case StorageType.String:
                            target.Set(value.AsString());
                            break;
                        case StorageType.ElementId:
                            target.Set(value.AsElementId());
                            break;
                    }
                }
            }
        }
    }
}
