/*
 * Holds the angle and distance data for one frame: left, right and center points, the pitch lists
 * for each side, and a few scalar distances that start at 2. HalfPitch, HalfPitchForVerticalL and
 * HalfPitchForVerticalR are recomputed from the pitch lists on every get, and each get refills the
 * same backing list. So the pitch lists must be set before these are read, and a reference taken
 * from an earlier get changes on the next one. Exceptions inside those getters and the helper
 * methods are swallowed, leaving partial lists, 0 or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.FramingClasses
{
    public class FrameInfo
    {
        public FrameVectorBase Fv;
        private XYZ center = XYZ.Zero;
        public bool DisableDLRCalculation;

        public XYZ Left = XYZ.Zero;
        private List<double> l_L = new List<double>();
        private List<double> l_R = new List<double>();
        private List<double> l_L_Drop = new List<double>();
        private List<double> l_R_Drop = new List<double>();
        private double l_ML;
        private double l_MR;
        private double l_ML_Drop;
        private double l_MR_Drop;
        /// <summary>
        /// Set only by the constructor. When it is false, CurrentAndNextPithMakesPerpendiculaAngle
        /// returns false without looking at the angles.
        /// </summary>
        private readonly bool isRidgeOn;
        /// <summary>
        /// Exposed through SPLM, DGL1 and DGR1, these keep the value 2 until a caller assigns
        /// another.
        /// </summary>
        private double _sPLM = 2; //inside
        private double dGL1 = 2; //inside
        private double dGR1 = 2; //inside
        private List<double> dL = new List<double>();
        private List<double> dR = new List<double>();
        public XYZ Right = XYZ.Zero;
        private List<double> halfPitchForVerticalL = new List<double>();
        private List<double> halfPitchForVerticalR = new List<double>();
        private List<double> pitchL = new List<double>();
        private List<double> pitchR = new List<double>();
        private List<double> pitchLonZplane = new List<double>();
        private List<double> _pitchRonZplane = new List<double>();
        private List<double> _halfPitch = new List<double>();

        public FrameInfo(bool isRidgeOn)
        {
            this.isRidgeOn = isRidgeOn;
        }


        public double SPLM
        {
            get => _sPLM;
            set => _sPLM = value;
        }

        public List<double> PitchL
        {
            get => pitchL;
            set => pitchL = value;
        }

        public List<double> PitchR
        {
            get => pitchR;
            set => pitchR = value;
        }

        /// <summary>
        /// Returns PitchL[i] for every index but the last, and the last entry for the last index or
        /// any larger one. An empty or null list, or a negative index, lands in the catch and gives
        /// 0. PitchL and PitchR here are the parameters, which shadow the properties of the same
        /// names.
        /// </summary>
        private double GetAlfa(List<double> PitchL, List<double> PitchR, int i)
        {
            try
            {
                if (i + 1 <= PitchL.Count - 1) return PitchL[i];
                return PitchL.Last();
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Returns PitchL[i] while i is in range and the last entry of PitchR once i passes the
        /// end. With PitchL = [a, b] and PitchR = [c, d], i = 2 gives d. An empty PitchR past the
        /// end gives 0.
        /// </summary>
        private double GetAlfa2(List<double> PitchL, List<double> PitchR, int i)
        {
            try
            {
                if (i <= PitchL.Count - 1) return PitchL[i];
                return PitchR.Last();
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Builds one chain of the left pitches followed by the right pitches in reverse, where
        /// each entry is half of one pitch minus half of the next. With PitchLonZplane = [0.6, 0.4]
        /// and PitchRonZplane = [0.2, 0.8], the chain is 0.6, 0.4, 0.8, 0.2 and the result is [0.1,
        /// -0.2, 0.3]. That is one entry fewer than the combined count, or the left count minus one
        /// when the right list is empty.
        /// </summary>
        public List<double> HalfPitch
        {
            get
            {
                try
                {
                    var pitchLPlane = pitchLonZplane;
                    // Copied with ToList so that Reverse does not reorder the stored right-side
                    // list.
                    var pitchRPlane = PitchRonZplane.ToList();
                    pitchRPlane.Reverse();

                    _halfPitch.Clear();
                    for (int i = 0; i < pitchLPlane.Count; i++)
                    {
                        if (i + 1 <= pitchLPlane.Count - 1)
                            _halfPitch.Add(pitchLPlane[i] / 2 - pitchLPlane[i + 1] / 2);
                        else if (pitchRPlane.Count > 0)
                            _halfPitch.Add(pitchLPlane.Last() / 2 - pitchRPlane.First() / 2);
                    }

                    for (int j = 0; j < pitchRPlane.Count; j++)
                    {
                        if (j + 1 <= pitchRPlane.Count - 1)
                            _halfPitch.Add(pitchRPlane[j] / 2 - pitchRPlane[j + 1] / 2);
                    }
                }
                catch
                {
                }

                return _halfPitch;
            }
        }

        /// <summary>
        /// Gives one entry per left pitch: half the drop to the next left pitch, and for the last
        /// one half the difference to the last right pitch, or 0 when PitchR is empty. PitchL =
        /// [1.0, 0.6] with PitchR = [0.2] gives [0.2, 0.2].
        /// </summary>
        public List<double> HalfPitchForVerticalL
        {
            get
            {
                try
                {
                    halfPitchForVerticalL.Clear();

                    for (int i = 0; i < PitchL.Count; i++)
                    {
                        if (i + 1 <= PitchL.Count - 1)
                        {
                            var hp = (PitchL[i] - PitchL[i + 1]) / 2;

                            halfPitchForVerticalL.Add(hp);
                        }
                        else if (PitchL.Count > 0 && PitchR.Count > 0)
                        {
                            var hp = (PitchL.Last() - PitchR.Last()) / 2;
                            halfPitchForVerticalL.Add(hp);
                        }
                        else
                        {
                            halfPitchForVerticalL.Add(0);
                        }
                    }
                }
                catch
                {
                }

                return halfPitchForVerticalL;
            }
            // An assigned list becomes the buffer that the next get clears and refills.
            set => halfPitchForVerticalL = value;
        }

        /// <summary>
        /// Same as HalfPitchForVerticalL with the sides swapped: PitchR = [0.5] with PitchL = [0.1]
        /// gives [0.2].
        /// </summary>
        public List<double> HalfPitchForVerticalR
        {
            get
            {
                try
                {
                    halfPitchForVerticalR.Clear();


                    for (int i = 0; i < PitchR.Count; i++)
                    {
                        if (i + 1 <= PitchR.Count - 1)
                        {
                            var hp = (PitchR[i] - PitchR[i + 1]) / 2;
                            halfPitchForVerticalR.Add(hp);
                        }
                        else if (PitchR.Count > 0 && PitchL.Count > 0)
                        {
                            var hp = (PitchR.Last() - PitchL.Last()) / 2;
                            halfPitchForVerticalR.Add(hp);
                        }
                        else
                        {
                            halfPitchForVerticalR.Add(0);
                        }
                    }
                }
                catch
                {
                }

                return halfPitchForVerticalR;
            }
            set => halfPitchForVerticalR = value;
        }

        /// <summary>
        /// Always false when the ridge is off. Otherwise true when either pitch's absolute value is
        /// a quarter or three-quarter turn; the straight-angle checks do not affect it.
        /// </summary>
        private bool CurrentAndNextPithMakesPerpendiculaAngle(double currentPitch, double nextPitch)
        {
            try
            {
                if (isRidgeOn)
                {
                    // Taking absolute values lets negative angles such as -π/2 count as right
                    // angles.
                    currentPitch = Math.Abs(currentPitch);

                    nextPitch = Math.Abs(nextPitch);

                    var currentIsStraight = DoubleUtilities.IsDoublesEqual(currentPitch, Math.PI) ||
                             DoubleUtilities.IsDoublesEqual(currentPitch, 0);

                    var nextIsStraight = DoubleUtilities.IsDoublesEqual(nextPitch, Math.PI) ||
                             DoubleUtilities.IsDoublesEqual(nextPitch, 0);

                    var currentIsRightAngle = DoubleUtilities.IsDoublesEqual(currentPitch, Math.PI / 2) ||
                              DoubleUtilities.IsDoublesEqual(currentPitch, 3 * Math.PI / 2);

                    var nextIsRightAngle = DoubleUtilities.IsDoublesEqual(nextPitch, Math.PI / 2) ||
                              DoubleUtilities.IsDoublesEqual(nextPitch, 3 * Math.PI / 2);

                    return currentIsRightAngle || nextIsRightAngle;
                }
            }
            catch
            {
            }

            return false;
        }


        public double DGL1
        {
            get => dGL1;
            set => dGL1 = value;
        }

        public double DGR1
        {
            get => dGR1;
            set => dGR1 = value;
        }

        public XYZ Center
        {
            get => center;
            set => center = value;
        }

        public List<double> L_L
        {
            get => l_L;
            set => l_L = value;
        }

        public List<double> L_R
        {
            get => l_R;
            set => l_R = value;
        }

        public List<double> PitchLonZplane
        {
            get => pitchLonZplane;
            set => pitchLonZplane = value;
        }

        public List<double> PitchRonZplane
        {
            get => _pitchRonZplane;
            set => _pitchRonZplane = value;
        }


       /// <summary>
       /// Unlike the private check, this compares the raw value and ignores isRidgeOn, so π/2 gives
       /// true but -π/2 gives false.
       /// </summary>
       public bool IsPerpendicular(double d)
        {
            return DoubleUtilities.IsDoublesEqual(d, Math.PI / 2) || DoubleUtilities.IsDoublesEqual(d, 3 * Math.PI / 2);
        }
    }
}
