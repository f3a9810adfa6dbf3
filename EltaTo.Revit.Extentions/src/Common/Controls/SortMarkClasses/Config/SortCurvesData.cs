namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using EltaTo.Geometry.Extensions;

    /// <summary>
    /// Класс хранит данные по модельной линии
    /// </summary>
    public class SortCurvesData
    {
        /// <summary>
        /// Wraps one model line used as a guide for ordering elements. The optional curve replaces
        /// the element's own geometry when one is given.
        /// </summary>
        public SortCurvesData(ModelCurve modelCurve, Curve c)
        {
            if (modelCurve == null)
            {
                throw new ArgumentNullException("modelCurve", "Model curve can not be null");
            }

            this.CurveElement = modelCurve;

            if (c != null)
            {
                this.Curve = c;
            }
            else
            {
                this.Curve = modelCurve.GeometryCurve;
            }

            // The start plane sits at the curve's first end point and faces along its direction,
            // so it serves as the origin for measuring positions along the line.
            this.StartPlane = this.Curve.GetEndPoint(0).NewPlane(this.Curve.Direction());
            // Cloned before MakeUnbound so the bounded Curve stays unchanged for the other uses of
            // this object.
            this.CurveUnbound = this.Curve.Clone();
            this.CurveUnbound.MakeUnbound();
        }

        public ModelCurve CurveElement { get; private set; }

        public Curve Curve { get; private set; }

        /// <summary>
        /// Gets the unbound curve
        /// </summary>
        public Curve CurveUnbound { get; private set; }

        /// <summary>
        /// Кривая, растянутая на TH в начале и в конце
        /// </summary>
        public Curve CurveLengthenedByTolerance { get; set; }

        public Plane StartPlane { get; set; }

        /// <summary>
        /// Контейнер для элементов, расположенных вдоль этой кривой
        /// </summary>
        public List<ElementData> Elements { get; set; } = new List<ElementData>();
    }
}
