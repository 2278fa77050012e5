/*
 * A mutable complex number with magnitude, addition, negation and division; each operator returns
 * a new instance and leaves its operands unchanged.
 */
using System;

namespace Linear.Common.NumericalLib
{
	/// <summary>
	/// A complex number with settable parts, as FrequencyResponse uses it.
	/// </summary>
	public class Complex
	{
		public double Re;
		public double Im;

		public Complex(double re, double im)
		{
			Re = re;
			Im = im;
		}

		public static double Abs(Complex c)
		{
			return Math.Sqrt(c.Re * c.Re + c.Im * c.Im);
		}

		public static Complex operator +(Complex a, Complex b)
		{
			return new Complex(a.Re + b.Re, a.Im + b.Im);
		}

		public static Complex operator -(Complex a)
		{
			return new Complex(-a.Re, -a.Im);
		}

		public static Complex operator /(Complex a, Complex b)
		{
			double d = b.Re * b.Re + b.Im * b.Im;
			// Multiplies by b's conjugate over |b|^2: (1+2i)/(3+4i) gives d = 25 and (11/25, 2/25)
			// = (0.44, 0.08); if b is zero, the parts come out NaN or infinite.
			return new Complex((a.Re * b.Re + a.Im * b.Im) / d, (a.Im * b.Re - a.Re * b.Im) / d);
		}
	}
}
