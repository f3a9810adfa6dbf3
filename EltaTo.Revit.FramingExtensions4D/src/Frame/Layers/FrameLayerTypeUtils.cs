/*
 * Sorts FrameLayerType values into groups and picks which layer types get framed for the host
 * category that GLOBAL_STATE reports. The predicates build on each other: IsSecondaryFrame
 * includes the sheathing types, and IsFraming includes nailers and secondary frames. Adding an
 * enum value may therefore need edits in several methods.
 */
using Ac.Mui;
using EltaTo.CompoundStructureExtensions.Classes;

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	public static class FrameLayerTypeUtils
	{
		public static bool IsSheathing(this FrameLayerType flt)
		{
			return flt == FrameLayerType.Sheeting || flt == FrameLayerType.Sheeting2;
		}

		public static bool IsSiding(this FrameLayerType flt)
		{
			if (flt != FrameLayerType.VerticalSiding)
			{
				return flt == FrameLayerType.Siding;
			}
			return true;
		}

		public static bool IsSecondaryFrameSingle(FrameLayerType flt)
		{
			return flt == FrameLayerType.SecondaryFrame;
		}

		/// <summary>
		/// True for SecondaryFrame, Paneling, Sheeting and Sheeting2, so every sheathing layer also
		/// counts as a secondary frame.
		/// </summary>
		public static bool IsSecondaryFrame(this FrameLayerType flt)
		{
			switch (flt)
			{
			case FrameLayerType.SecondaryFrame:
			case FrameLayerType.Paneling:
				return true;
			default:
				return IsSheathing(flt);
			}
		}

		public static bool IsPaneling(this FrameLayerType flt)
		{
			return flt == FrameLayerType.Paneling;
		}

		public static bool IsSheathingOrPaneling(this FrameLayerType flt)
		{
			if (!flt.IsSheathing())
			{
				return flt.IsPaneling();
			}
			return true;
		}

		public static bool IsHorizontalOrVerticalNailer(this FrameLayerType flt)
		{
			if (flt != FrameLayerType.Nailer)
			{
				return flt == FrameLayerType.Batting;
			}
			return true;
		}

		/// <summary>
		/// True for Frame, WoodLog, Siding, VerticalSiding, Nailer, Batting and each type that
		/// IsSecondaryFrame accepts.
		/// </summary>
		internal static bool IsFraming(FrameLayerType flt)
		{
			if (!flt.IsHorizontalOrVerticalNailer() && flt != FrameLayerType.Frame && flt != FrameLayerType.Siding && flt != FrameLayerType.VerticalSiding && flt != FrameLayerType.WoodLog)
			{
				return flt.IsSecondaryFrame();
			}
			return true;
		}

		/// <summary>
		/// Builds a new array on each call. Roof and floor get the same four types, and any other
		/// host adds WoodLog, Nailer and VerticalSiding. No sheathing or paneling type is listed.
		/// </summary>
		public static FrameLayerType[] GetAllLayersToFrame()
		{
			if (GLOBAL_STATE.IsRoof())
			{
				return new FrameLayerType[4]
				{
					FrameLayerType.Frame,
					FrameLayerType.SecondaryFrame,
					FrameLayerType.Batting,
					FrameLayerType.Siding
				};
			}
			if (GLOBAL_STATE.IsFloor())
			{
				return new FrameLayerType[4]
				{
					FrameLayerType.Frame,
					FrameLayerType.SecondaryFrame,
					FrameLayerType.Batting,
					FrameLayerType.Siding
				};
			}
			return new FrameLayerType[7]
			{
				FrameLayerType.Frame,
				FrameLayerType.WoodLog,
				FrameLayerType.SecondaryFrame,
				FrameLayerType.Nailer,
				FrameLayerType.Batting,
				FrameLayerType.Siding,
				FrameLayerType.VerticalSiding
			};
		}
	}
}
