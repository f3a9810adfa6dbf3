/*
 * Holds a mutable RGBA color as four bytes and converts it to and from System.Drawing.Color and
 * HSL. FromHSLA builds the channels from hue, saturation and lightness in 0..1, and the H, S and L
 * properties read them back through Color.
 */
using System;
using System.Drawing;

namespace EltaTo.Utilities.ColorUtilities
{
	public class ColorRGB
	{
		public byte R;

		public byte G;

		public byte B;

		public byte A;

		/// <summary>
		/// The default color is opaque white, with all four channels at 255.
		/// </summary>
		public ColorRGB()
		{
			R = byte.MaxValue;
			G = byte.MaxValue;
			B = byte.MaxValue;
			A = byte.MaxValue;
		}

		public ColorRGB(Color value)
		{
			R = value.R;
			G = value.G;
			B = value.B;
			A = value.A;
		}

		public static implicit operator Color(ColorRGB rgb)
		{
			return Color.FromArgb((int)rgb.A, (int)rgb.R, (int)rgb.G, (int)rgb.B);
		}

		public static explicit operator ColorRGB(Color c)
		{
			return new ColorRGB(c);
		}

		public static ColorRGB FromHSL(double H, double S, double L)
		{
			return FromHSLA(H, S, L, 1.0);
		}

		public static ColorRGB FromHSLA(double H, double S, double L, double A)
		{
			// Only values above 1 are clamped; Convert.ToByte throws OverflowException for any
			// scaled channel outside 0..255.
			if (A > 1.0)
			{
				A = 1.0;
			}
			double red = L;
			double green = L;
			double blue = L;
			// max is the brightest channel, and when it is 0 all channels stay at L, which gives
			// black.
			double max = (L <= 0.5) ? (L * (1.0 + S)) : (L + S - L * S);
			if (max > 0.0)
			{
				double min = L + L - max;
				double valueSaturation = (max - min) / max;
				// Scales hue to six sextants; the integer part picks the case, the fraction
				// interpolates. H=1.0 gives sextant 6, which is treated as sextant 0 (red).
				H *= 6.0;
				int sextant = (int)H;
				double fraction = H - (double)sextant;
				// step works out to (max - min) * fraction. For example, with H=1/12, S=1 and
				// L=0.5, the result is R=255, G=128, B=0.
				double step = max * valueSaturation * fraction;
				double rising = min + step;
				double falling = max - step;
				switch (sextant)
				{
				case 0:
				case 6:
					red = max;
					green = rising;
					blue = min;
					break;
				case 1:
					red = falling;
					green = max;
					blue = min;
					break;
				case 2:
					red = min;
					green = max;
					blue = rising;
					break;
				case 3:
					red = min;
					green = falling;
					blue = max;
					break;
				case 4:
					red = rising;
					green = min;
					blue = max;
					break;
				case 5:
					red = max;
					green = min;
					blue = falling;
					break;
				}
			}
			return new ColorRGB
			{
				R = Convert.ToByte(red * 255.0),
				G = Convert.ToByte(green * 255.0),
				B = Convert.ToByte(blue * 255.0),
				A = Convert.ToByte(A * 255.0)
			};
		}

		/// <summary>
		/// GetHue gives degrees, so dividing by 360 matches FromHSL's 0..1 hue.
		/// </summary>
		public float H => ((Color)this).GetHue() / 360f;

		public float S => ((Color)this).GetSaturation();

		public float L => ((Color)this).GetBrightness();
	}
}
