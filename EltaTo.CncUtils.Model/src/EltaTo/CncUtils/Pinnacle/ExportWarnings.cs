/*
 * Finds CNC elements whose notch commands span at least a given length once touching or
 * overlapping commands are merged, and writes those elements to a warnings file beside the export
 * file. CheckWarnings looks up the notch command info, Check runs GetContinousCommandWidths for
 * each element, and WriteLog runs only when at least one element qualifies. Each command is
 * treated as an interval of CommandLength centred on its recorded distance, and the sorted
 * intervals are merged into JoinedCncCommand ranges. Exceptions raised inside CheckWarnings are
 * caught and discarded, so the warning step cannot stop its caller.
 */
using EltaTo.ElementExtentions.StorageClasses.CNC;
using EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.CncUtils.Pinnacle
{
    /// <summary>
    /// Warnings for single or continuous commands whose joined length reaches a limit.
    /// </summary>
    public class ExportWarnings
    {
        /// <summary>
        /// Source of the command definitions, such as the code and length of the notch command.
        /// </summary>
        private readonly CNCElementCollection _cncElementCollection;

        public ExportWarnings(CNCElementCollection cncElementCollection)
        {
            _cncElementCollection = cncElementCollection;
        }

        public void CheckWarnings(List<CNCElement> elements, double maxLength,
            string cncExportFile)
        {
            try
            {
                var notchCommand = _cncElementCollection.GetCncCommandInfo(CncCommand.Notch);
                // Every element with a long enough merged notch range is collected before anything
                // is written, so one file lists all of them.
                List<CNCElement> elementsWithWarnings = Check(elements, maxLength, notchCommand);
                if (elementsWithWarnings.Any())
                {
                    WriteLog(elementsWithWarnings, cncExportFile, notchCommand, maxLength);
                }
            }
            catch
            {
            }
        }

        private void WriteLog(List<CNCElement> elementsWithWarnings, string cncExportFile,
            CncCommandInfo cncCommand, double maxLength)
        {
            // Puts the file next to the export file, replacing its extension with a suffix; for
            // example "C:\out\part.cnc" becomes "C:\out\part-Warnings.txt".
            var filePath = Path.Combine(Path.GetDirectoryName(cncExportFile), 
                Path.GetFileNameWithoutExtension(cncExportFile)) + "-Warnings.txt";

            // FileMode.Create overwrites a warnings file left by an earlier export.
            using (var outputFile = new FileStream(filePath, FileMode.Create))
            {
                using (TextWriter writer = new StreamWriter(outputFile))
                {
                    // maxLength is converted with DUT_MILLIMETERS_FromApi and rounded to one
                    // decimal, because the header labels the limit in mm.
                    var length = Math.Round(maxLength.DUT_MILLIMETERS_FromApi(), 1);
                    writer.WriteLine(
                        $"Single or continous \"{cncCommand.CommandCode}\" commands exceeds limit ({length} mm):");
                    // Writes one line per flagged element, giving its sort mark and the element
                    // id.
                    elementsWithWarnings.ForEachExt(x => writer.WriteLine(
                        $"{x.FM_SortMark} . Element id: {x.InstanceElement.Id.IntOrLong()}"));
                }
            }
        }

        private List<CNCElement> Check(List<CNCElement> elements, double maxLengt, CncCommandInfo notchCommand)
        {
            List<CNCElement> list = new List<CNCElement>();
            foreach (var cncElement in elements)
            {
                var commandWidths = GetContinousCommandWidths(notchCommand, cncElement);
                // The element is added once if any single merged range reaches the limit; shorter
                // separate ranges are not summed.
                if (commandWidths.Any(x => x.Range.GetWidth().IsMoreOrEqual(maxLengt)))
                {
                    list.Add(cncElement);
                }
            }

            return list;
        }

        /// <summary>
        /// Filters an element's raw (distance, code) pairs to the given command, sorts them by
        /// distance and merges them greedily. Example with CommandLength 10 and centres 0, 8 and
        /// 30: the first gives [-5,5]; 8 gives [3,13], which overlaps, so the range becomes
        /// [-5,13]; 30 gives [25,35], which does not touch, so a new range starts. The widths are
        /// 18 and 10. A null element or null RawCommandsAndDistances yields an empty list.
        /// </summary>
        public List<JoinedCncCommand> GetContinousCommandWidths(CncCommandInfo commandInfo, CNCElement memeber)
        {
            List<JoinedCncCommand> result = new List<JoinedCncCommand>();
            if (memeber != null)
            {
                // Sorting by distance matters: the loop compares each command only with the latest
                // range, so an unsorted command could miss the range it overlaps.
                var commandsAndDistances = memeber.RawCommandsAndDistances?.FindAll(x => x.Item2 == commandInfo.CommandCode)
                    .OrderBy(x => x.Item1).ToList();

                JoinedCncCommand jcc = null;
                foreach (var t in commandsAndDistances ?? new List<Tuple<double, string>>())
                {
                    if (jcc == null)
                    {
                        jcc = new JoinedCncCommand(
                            new CommandRange(t.Item1 - commandInfo.CommandLength / 2,
                                t.Item1 + commandInfo.CommandLength / 2));
                        result.Add(jcc);
                    }
                    else if (!jcc.JoinIfNeeded(t.Item1, commandInfo.CommandLength))
                    {
                        // A gap after the current range starts a new one; earlier ranges are never
                        // extended again.
                        jcc = new JoinedCncCommand(
                            new CommandRange(t.Item1 - commandInfo.CommandLength / 2,
                                t.Item1 + commandInfo.CommandLength / 2));
                        result.Add(jcc);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A mutable interval along the element; Join changes Start and End in place, so the range
        /// held by a JoinedCncCommand grows as commands merge into it.
        /// </summary>
        public class CommandRange
        {
            public double Start;
            public double End;

            public CommandRange(double start, double end)
            {
                Start = start;
                End = end;
            }

            public double GetWidth()
            {
                return End - Start;
            }
        }

        /// <summary>
        /// One merged stretch of same-code commands, held as a single range that widens to cover
        /// each joined command.
        /// </summary>
        public class JoinedCncCommand
        {
            public CommandRange Range;

            public JoinedCncCommand(CommandRange range)
            {
                Range = range;
            }

            /// <summary>
            /// Builds the command's interval from its centre and width, then widens this range to
            /// include it when the two touch or overlap; returns false, leaving the range
            /// unchanged, otherwise.
            /// </summary>
            public bool JoinIfNeeded(double commandCenter, double commandWidth)
            {
                var commandRange = new CommandRange(commandCenter - commandWidth / 2,
                    commandCenter + commandWidth / 2);

                if (IsCommandJoiningOrInside(commandRange))
                {
                    Join(commandRange);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Takes the smallest start and the largest end, so the result spans both ranges; for
            /// example [-5,5] joined with [3,13] gives [-5,13].
            /// </summary>
            private void Join(CommandRange cr)
            {
                Range.Start = DoubleUtilities.GetMin(Range.Start, cr.Start);
                Range.End = DoubleUtilities.GetMax(Range.End, cr.End);
            }

            private bool IsCommandJoiningOrInside(CommandRange cr)
            {
                // The first two checks catch an end of the new command falling inside this range;
                // the last two catch this range lying inside the new command, so containment in
                // either direction counts.
                return IsIntersecting(cr.Start) ||
                       IsIntersecting(cr.End) ||
                       Range.Start.IsBetween(cr.Start, cr.End) ||
                       Range.End.IsBetween(cr.Start, cr.End);
            }

            private bool IsIntersecting(double commandPoint)
            {
                return commandPoint.IsBetween(Range.Start, Range.End);
            }
        }
    }
}
