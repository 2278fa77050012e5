/*
 * Computes magnitude in decibels and phase in degrees for a response given by complex zeros and
 * poles, at points spaced evenly in log10 over whole decades. One constructor turns frequency
 * limits into decade exponents and evaluates every grid point; the other wraps arrays computed
 * elsewhere and rebuilds only the grid.
 */
using System;

namespace Linear.Common.NumericalLib
{
	public class FrequencyResponse
	{
		private Complex[] zeros;
		private Complex[] poles;
		private double[] freqs;
		private double[] mags;
		private double[] phases;
		private int low;
		private int high;
		private int res;

		public FrequencyResponse(Complex[] zeros, Complex[] poles, double minFreq, double maxFreq, double refFreq)
		{
			this.zeros = zeros;
			this.poles = poles;

            // Limits below 1 round log10 down and others round it up: minFreq 0.05 gives low −2,
            // while minFreq 50 gives low 2, so the grid starts at 100.
            if (minFreq < 1) low = (int)Math.Floor(Math.Log(minFreq) / Math.Log(10));
            else low = (int)Math.Ceiling(Math.Log(minFreq) / Math.Log(10));
            if (maxFreq < 1) high = (int)Math.Floor(Math.Log(maxFreq) / Math.Log(10));
            else high = (int)Math.Ceiling(Math.Log(maxFreq) / Math.Log(10));

			res = 100;
			freqs = CreateFreqs(low, high, res);
			mags = CreateMags(freqs);
			phases = CreatePhases(freqs);
		}

		public FrequencyResponse(double[] mags, double[] phases, int low, int high)
		{
			this.mags = mags;
			this.phases = phases;
			this.low = low;
			this.high = high;
			// Integer division: 401 samples with low 1 and high 5 give 100 per decade; equal low
			// and high throw DivideByZeroException.
			res = (mags.Length - 1) / (high - low);

			// On a length mismatch only a warning is printed and freqs stays null.
			if (mags.Length == phases.Length)
			{
				freqs = CreateFreqs(this.low, this.high, res);
			}
			else
			{
                Console.WriteLine("Warning: different mag/phase lengths");
			}
		}

		private double[] CreateFreqs(int low, int high, int res)
		{
			double[] freqs = new double[(high - low) * res + 1];

			// Create the list of freqs
			for (int i = 0; i <= (high - low) * res; i++)
			{
				// Point i is 10^(low + i/res): low 1, high 3 and res 100 give 201 points, index
				// 100 being 100.
				double nextFreq = Math.Pow(10, low) * Math.Pow(10, (double)i / (double)res);
				freqs[i] = nextFreq;
			}
			return freqs;
		}

		/// <summary>
		/// Sums one decibel term per root: each pole subtracts 20·log10|1 + jf/p| and each zero
		/// adds it, while a root of modulus 0.01 or less counts as at the origin, a pole adding
		/// 20·log10|1/(jf)| and a zero subtracting it. A lone pole at 10 with f 10 gives −3.01, so
		/// 28.29 after the offset.
		/// </summary>
		public double GetMag(double freq)
		{
			double mag = 0;
			Complex temp = new Complex(0.0, 0.0);
			Complex freqPoint = new Complex(0.0, freq);
			Complex one = new Complex(1.0, 0.0);

			// poles
			for (int i = 0; i < poles.Length; i++)
			{
				Complex pole = poles[i];
				if (Complex.Abs(pole) > 0.01)
				{
					temp = freqPoint / pole + one;
					mag -= 20.0 * Math.Log(Complex.Abs(temp)) / Math.Log(10.0);
				}
				else
				{
					mag += 20.0 * Math.Log(Complex.Abs(one / freqPoint)) / Math.Log(10.0);
				}
			}

			// zeros
			for (int i = 0; i < zeros.Length; i++)
			{
				Complex zero = zeros[i];
				if (Complex.Abs(zero) > 0.01)
				{
					temp = freqPoint / zero + one;
					mag += 20.0 * Math.Log(Complex.Abs(temp)) / Math.Log(10);
				}
				else
					mag -= 20.0 * Math.Log(Complex.Abs(one / freqPoint)) / Math.Log(10);
			}

			// Hack to account for the line 1, M1 in the Bodeplot tool
			// The zero at DC cancels out the pole at DC, but we still need
            // to include the real coefficient from the expression.
			mag += 31.3;

			return mag;
		}

		private double[] CreateMags(double[] freqList)
		{
			double[] magList = new double[freqList.Length];
			for (int i = 0; i < freqList.Length; i++)
			{
				double nextFreq = freqList[i];
				magList[i] = GetMag(nextFreq);
			}
			return magList;
		}

		/// <summary>
		/// Each root is negated and shifted by jf, then Atan of Im/Re is subtracted for poles and
		/// added for zeros, with origin roots worth 90 degrees. A pole at −10 with f 10 gives −45
		/// degrees; Atan bounds each term to ±90.
		/// </summary>
		private double[] CreatePhases(double[] freqList)
		{
			double[] phaseList = new double[freqList.Length];
			for (int i = 0; i < freqList.Length; i++)
			{
				double f = freqList[i];
				Complex c = new Complex(0.0, 0.0);
				Complex freq = new Complex(0.0, f);
				double phase = 0;

				// poles
				for (int j = 0; j < poles.Length; j++)
				{
					Complex p = poles[j];
					Complex pole = -p;
					if (Complex.Abs(pole) > 0.01)
					{
						c.Re = pole.Re + freq.Re;
						c.Im = pole.Im + freq.Im;
						phase -= Math.Atan(c.Im / c.Re);
					}
					else
					{
						phase -= (Math.PI / 2.0);
					}
				}

				// zeros
				for (int j = 0; j < zeros.Length; j++)
				{
					Complex z = zeros[j];
					Complex zero = -z;
					if (Complex.Abs(zero) > 0.01)
					{
						c.Re = zero.Re + freq.Re;
						c.Im = zero.Im + freq.Im;
						phase += Math.Atan((c.Im / c.Re));
					}
					else
					{
						phase += (Math.PI / 2.0);
					}
				}

				phase = phase * 180 / Math.PI;
				phaseList[i] = phase;
			}
			return phaseList;
		}


		/// <summary>
		/// Returns the stored array, not a copy.
		/// </summary>
		public double[] getFreqs()
		{
			return freqs;
		}

		public double[] getMags()
		{
			return mags;
		}

		public double[] getPhases()
		{
			return phases;
		}

		public int getHigh()
		{
			return high;
		}

		public int getLow()
		{
			return low;
		}

		public int getRes()
		{
			return res;
		}
	}
}
