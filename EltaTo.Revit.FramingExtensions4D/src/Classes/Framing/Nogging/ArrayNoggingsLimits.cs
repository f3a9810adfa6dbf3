/*
 * Plain data holder for the span an array of noggings is laid out along: a start point, a farthest
 * point, the stepping direction, the nogging's own left-to-right direction and a flag, set field
 * by field or all at once through the full constructor.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public class ArrayNoggingsLimits
    {
        public XYZ StartPoint;
        public XYZ MaxPoint;
        public XYZ ArrayDirection;
        public XYZ NoggingLeftToRightDirection;
        public bool LimitIsFromStartToEnd;

        public ArrayNoggingsLimits()
        {
        }
        public ArrayNoggingsLimits(XYZ startPoint, XYZ maxPoint, XYZ arrayDirection, XYZ noggingLeftToRightDirection, bool limitIsFromStartToEnd)
        {
            StartPoint = startPoint;
            MaxPoint = maxPoint;
            ArrayDirection = arrayDirection;
            NoggingLeftToRightDirection = noggingLeftToRightDirection;
            LimitIsFromStartToEnd = limitIsFromStartToEnd;
        }
    }
}
