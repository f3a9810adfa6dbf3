/*
 * Writes FM module marking data onto the beams of a custom connection. The module type is the
 * connection definition's configuration name for marking. FmModuleWriter sets the module
 * parameters first. Each beam is then bound to a join item of the connection, and that item's
 * PreAssembled flag is written to the "FM Module Preassembled" parameter. Binding errors are
 * caught and dropped, so beams already handled keep their values and the rest are left as they
 * were.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinFmModuleManager
    {
        private readonly CustomConnectionBase _customConnection;

        public CustomJoinFmModuleManager(CustomConnectionBase customConnection)
        {
            _customConnection = customConnection;
        }

        public void SetFmModuleParameters<T>(List<T> beams, string fmModuleMark) where T : Element
        {
            // The module type string is derived again from the connection on each call.
            FmModuleWriter.SetFmModuleParameters(beams, GetCustomJoinFmModuleType(_customConnection), fmModuleMark);

            SetFmModulePreassembledParameter(beams);

        }

        public void SetFmModuleParameters(List<FramingBeam> framingBeams, Document doc, string fmModuleMark)
        {
            // Each FramingBeam can expand to several Revit beams, and all of them get the same
            // type and mark.
            FmModuleWriter.SetFmModuleParameters(framingBeams.SelectMany(x => x.GetAllBeams(doc)), GetCustomJoinFmModuleType(_customConnection),
                fmModuleMark);

            SetFmModulePreassembledParameter(framingBeams, doc);
        }

        /// <summary>
        /// Attached elements get the same type and mark as the beams. Their preassembled flag is
        /// true only when the whole connection is preassembled.
        /// </summary>
        public void SetFmModuleParameters<T>(List<T> beams, List<T> attachedElements, string fmModuleMark) where T : Element
        {
            string joinType = GetCustomJoinFmModuleType(_customConnection);
            FmModuleWriter.SetFmModuleParameters(beams, joinType, fmModuleMark);
            FmModuleWriter.SetFmModuleParameters(attachedElements, joinType, fmModuleMark);

            // The count is of bound members flagged true, so a bound member with a false flag
            // does not count.
            this.SetFmModulePreassembledParameter(beams);
            // The beams are bound to join items a second time here to count the flagged ones.
            int propagatedTo = GetPreassembledElements(beams).Count;

            // Example: a definition with 4 beams where 3 bound beams are flagged gives 3 ≠ 4, so
            // every attached element gets false. A null attachedElements list is skipped.
            bool allEndBeamsArePreassembled = propagatedTo == _customConnection.Definition.GetTotalBeamCount();
            attachedElements?.ForEach(x => { SetPreassembledParameter(x, allEndBeamsArePreassembled); });
        }

        /// <summary>
        /// The binder's keys are indexes into beams. The return value is how many beams were
        /// written before the loop finished or an exception stopped it.
        /// </summary>
        private int SetFmModulePreassembledParameter<T>(List<T> beams) where T : Element
        {
            int propagatedTo = 0;
            try
            {
                Dictionary<int, ItemInJoinVm> beamsToItemsMap = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, _customConnection);

                foreach (KeyValuePair<int, ItemInJoinVm> item in beamsToItemsMap)
                {
                    SetPreassembledParameter(beams[item.Key], item.Value.PreAssembled);
                    propagatedTo++;
                }
            }
            catch 
            {
            }

            return propagatedTo;
        }

        /// <summary>
        /// The binder yields each Revit family instance paired with its FramingBeam and join item,
        /// and the value is written on the instance.
        /// </summary>
        private int SetFmModulePreassembledParameter(List<FramingBeam> framingBeams, Document doc)
        {
            int propagatedTo = 0;
            try
            {
                var beamsToItemsMap =
                    CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(framingBeams, _customConnection, doc);

                foreach (Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>> item in beamsToItemsMap)
                {
                    SetPreassembledParameter(item.Item1, item.Item2.Item2.PreAssembled);
                    propagatedTo++;
                }
            }
            catch 
            {
            }

            return propagatedTo;
        }

        public static string GetCustomJoinFmModuleType(CustomConnectionBase customConnection)
        {
            return customConnection.Definition.GetConfigurationNameForMarking();
        }

        public static void SetPreassembledParameter<T>(T element, bool preassembled) where T : Element
        {
            FramingParameterUtils.SetParameterValue(element, "FM Module Preassembled", preassembled);
        }

        /// <summary>
        /// A null list does nothing, and each element gets the same value.
        /// </summary>
        public static void SetPreassembledParameter<T>(List<T> elements, bool preassembled) where T : Element
        {

            elements?.ForEach(element =>
            {
                FramingParameterUtils.SetParameterValue(element, "FM Module Preassembled", preassembled);
            });
        }

        /// <summary>
        /// Returns beams in the binder's order, keeping only those whose bound item is
        /// PreAssembled. On a binding error it returns what was collected so far, which can be
        /// empty.
        /// </summary>
        public List<T> GetPreassembledElements<T>(List<T> beams) where T : Element
        {
            List<T> result = new ();
            try
            {

                Dictionary<int, ItemInJoinVm> beamsToItemsMap = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, _customConnection);

                foreach (KeyValuePair<int, ItemInJoinVm> item in beamsToItemsMap)
                {
                    if (item.Value.PreAssembled)
                    {
                        result.Add(beams[item.Key]);
                    }
                }
            }
            catch 
            {
            }

            return result;
        }
    }
}
