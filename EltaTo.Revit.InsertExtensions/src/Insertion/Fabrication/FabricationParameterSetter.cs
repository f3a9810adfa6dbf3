/*
 * Adjusts a fabrication hanger and then writes hanger values into its named parameters. The values
 * are total rod length, the length of each rod, strut length, rod coordinates and rod diameter.
 * Lengths and diameter are read from the part's ancillary usages of the Strut usage type. Each
 * reader returns 0 when no usage matches or when anything throws. RecalculateUnistrutLength runs
 * first because it can move the rods and regenerate the document, and the values written after it
 * must reflect the moved rods. Elements that are not FabricationPart are ignored.
 */
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using System;
using System.Linq;


namespace EltaTo.Revit.InsertExtensions.Insertion.Fabrication
{
    public class FabricationParameterSetter
    {
        /// <summary>
        /// Any element that is not a FabricationPart leaves the method without changes.
        /// </summary>
        public void SetParameters(Element detail)
        {
            FabricationPart fabHanger = detail as FabricationPart;
            if (fabHanger != null)
            {
                RecalculateUnistrutLength(fabHanger);
                SetTotalRodLength(fabHanger);
                SetSeparateRodLengths(fabHanger);
                SetUnistrutLength(fabHanger);
                SetRodCoordinates(fabHanger);
                SetRodDiameter(fabHanger);
            }
        }
        private void RecalculateUnistrutLength(FabricationPart fabHanger)
        { 

            double unistrutLenght = GetUnistrutLength(fabHanger);
            double unistrutIncrement = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(fabHanger, "Unistrut Increment");

            // Skipped when either value is zero (not found) or when the strut already equals a
            // multiple of the increment.
            if (unistrutLenght > 0 && unistrutIncrement > 0 && unistrutLenght != unistrutIncrement && Math.Abs(Math.IEEERemainder(unistrutLenght, unistrutIncrement)) > 1e-9)
            {
                FabricationHostedInfo hostInfo = fabHanger.GetHostedInfo();
                FabricationRodInfo rodInfo = fabHanger.GetRodInfo();


                // The rods are moved along the direction of the bearer centerline.
                Line towardsDuctCenterLine = hostInfo.GetBearerCenterline();

                // Half of the amount needed to reach the next increment multiple, applied to each
                // side. Example: length 25, increment 10 gives (10 - 5) / 2 = 2.5. Lengths that are
                // already a multiple never reach this point.
                double rodShift = (unistrutIncrement - unistrutLenght % unistrutIncrement) / 2;
                // Rod 0 moves along the bearer centerline direction and rod 1 against it, so the
                // two rods move apart symmetrically by 2 × rodShift.
                XYZ newRodEnd1 = rodInfo.GetRodEndPosition(0) + new XYZ(towardsDuctCenterLine.Direction.X * rodShift, towardsDuctCenterLine.Direction.Y * rodShift, towardsDuctCenterLine.Direction.Z * rodShift);
                rodInfo.SetRodEndPosition(0, newRodEnd1);

                XYZ newRodEnd2 = rodInfo.GetRodEndPosition(1) - new XYZ(towardsDuctCenterLine.Direction.X * rodShift, towardsDuctCenterLine.Direction.Y * rodShift, towardsDuctCenterLine.Direction.Z * rodShift);
                rodInfo.SetRodEndPosition(1, newRodEnd2);

                // Regenerates the document so that the ancillary lengths and rod lengths read by
                // the setters that follow reflect the moved rods.
                fabHanger.Document.RegenerateDocument();
            }
        }
        /// <summary>
        /// Writes 0 when the part has no matching rod or strut usage.
        /// </summary>
        private void SetTotalRodLength(FabricationPart fabHanger)
        {
            double totalLength = GetTotalRodLength(fabHanger);
            fabHanger.SetParameterValue("Total Length", totalLength);
        }
        private void SetUnistrutLength(FabricationPart fabHanger)
        {
            fabHanger.SetParameterValue("Unistrut Length", GetUnistrutLength(fabHanger));
        }

        /// <summary>
        /// With one rod, that rod receives the total length. With two rods, the part of the total
        /// not covered by the two rod lengths is split evenly between them. Example: a total of 10
        /// with rods of 3 and 4 gives a shift of 1.5, so 4.5 and 5.5 are written. Other rod counts
        /// write nothing, and exceptions are swallowed.
        /// </summary>
        private void SetSeparateRodLengths(FabricationPart fabHanger)
        {
            try
            {
                
                FabricationRodInfo rodInfo = fabHanger.GetRodInfo();
                double totalLength = GetTotalRodLength(fabHanger);

                switch (rodInfo.RodCount)
                {
                    case 1:
                        fabHanger.SetParameterValue("1 Rod Length", totalLength);
                        break;
                    case 2:
                        double length1 = rodInfo.GetRodLength(0);
                        double length2 = rodInfo.GetRodLength(1);
                        double siftOfUnistrut = (totalLength - length1 - length2)/2;
                        fabHanger.SetParameterValue("1 Rod Length", length1 + siftOfUnistrut);
                        fabHanger.SetParameterValue("2 Rod Length", length2 + siftOfUnistrut);
                        break;
                    default: break;
                }

            }
            catch { }
        }

        /// <summary>
        /// Writes parameters named "1 Rod Coordinates", "2 Rod Coordinates" and so on. Each value
        /// is the rod end XYZ text with its parentheses removed.
        /// </summary>
        private void SetRodCoordinates(FabricationPart fabHanger)
        {
            try
            {
                FabricationRodInfo rodInfo = fabHanger.GetRodInfo();
                for (int i = 0; i < rodInfo.RodCount; i++)
                {
                    XYZ rodPoint = rodInfo.GetRodEndPosition(i);
                    fabHanger.SetParameterValue((i + 1).ToString() + " Rod Coordinates", rodPoint.ToString().Replace("(", "").Replace(")",""));
                }
            }
            catch { }
        }

        /// <summary>
        /// Prefers the RodLength usage and falls back to the StrutLength usage. Null usages or a
        /// null part throw inside the try, which returns 0.
        /// </summary>
        private double GetTotalRodLength(FabricationPart fabHanger)
        {
            try
            {
               var usages = fabHanger?.GetPartAncillaryUsage();
                FabricationAncillaryUsage rodUsage = usages.FirstOrDefault(x => x.Type == FabricationAncillaryType.RodLength && x.UsageType == FabricationAncillaryUsageType.Strut);
                if (rodUsage != null)
                {
                    return rodUsage.Length;
                }
                FabricationAncillaryUsage strutUsage = usages.FirstOrDefault(x => x.Type == FabricationAncillaryType.StrutLength && x.UsageType == FabricationAncillaryUsageType.Strut);
                if (strutUsage != null)
                {
                    return strutUsage.Length;
                }
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// Reads only the StrutLength usage. A result of 0 makes RecalculateUnistrutLength skip its
        /// adjustment.
        /// </summary>
        private double GetUnistrutLength(FabricationPart fabHanger)
        {
            try
            {
                var usages = fabHanger?.GetPartAncillaryUsage();
                FabricationAncillaryUsage rodUsage = usages.FirstOrDefault(x => x.Type == FabricationAncillaryType.StrutLength && x.UsageType == FabricationAncillaryUsageType.Strut);
                if (rodUsage != null)
                {
                    return rodUsage.Length;
                }
            }
            catch { }

            return 0;
        }

        private void SetRodDiameter(FabricationPart fabHanger)
        {
            double rodDiameter = GetRodDiameter(fabHanger);
            fabHanger.SetParameterValue("Hanger Rod Diameter", rodDiameter);
        }

        /// <summary>
        /// Uses the width-or-diameter value of the RodLength usage, or 0 when no such usage exists.
        /// </summary>
        private double GetRodDiameter(FabricationPart fabHanger)
        {
            try
            {
                var usages = fabHanger?.GetPartAncillaryUsage();
                FabricationAncillaryUsage rodUsage = usages.FirstOrDefault(x => x.Type == FabricationAncillaryType.RodLength && x.UsageType == FabricationAncillaryUsageType.Strut);
                if (rodUsage != null)
                {
                    return rodUsage.AncillaryWidthOrDiameter;
                }
            }
            catch { }

            return 0;
        }
    }
}
