/*
 * Computes a one-sided power spectral density of a sampled trace for display. CalcFFT copies the
 * trace values in dictionary order, drops the samples before the configured starting point and
 * passes the rest to psd. psd removes a least-squares linear trend, splits the data into
 * half-overlapping frames, transforms each with the in-place radix-2 fft and averages the squared
 * magnitudes. The frequency and power arrays psd fills become a frequency-keyed dictionary. The
 * settings object is the only state kept between calls; the sizes and the log flag are reset from
 * it on every CalcFFT call.
 */
using System;
using ScopeCommon;
using System.Collections.Generic;

namespace ScopeGUI
{
    class FFT
    {

# region private字段
        /// <summary>
        /// Pi to fifteen significant digits, used instead of Math.PI for the window shapes and the
        /// twiddle factors.
        /// </summary>
        private const double M_PI_DFT = 3.14159265358979;
        /// <summary>
        /// Return codes of psd: 0 on success, 1 for an FFT size other than 128, 256, 512 or 1024,
        /// and 2 for an unknown window type.
        /// </summary>
        private const Int32 PSD_FFTSIZE_ERROR = 1;
        private const Int32 PSD_OK = 0;
        private const Int32 PSD_WINTYPE_ERROR = 2;

        private FftSettings fftSetting;

        private Int32 iInSize;

        /// <summary>
        /// FFT length, read from NumberOfPoints on each call; the output holds half that many bins.
        /// </summary>
        private Int32 iOutSize = 0;

        /// <summary>
        /// True when the display mode is Log, which makes psd return decibels.
        /// </summary>
        private Boolean m_logarithm = false;
#endregion



        public FFT(FftSettings fftSettings)
        {
            this.fftSetting = fftSettings;
        }

        public FftSettings FftSetting
        {
            get
            {
                return this.fftSetting;
            }

            set
            {
                this.fftSetting = value;
            }
        }

        /// <summary>
        /// Returns true with out_data mapping frequency to power for the first NumberOfPoints/2
        /// bins, or false with an empty dictionary. nData, maxX and maxY are overwritten inside and
        /// serve as working variables.
        /// </summary>
        public Boolean CalcFFT(Int32 nData, Double maxX, Double maxY, Double dSampleRateInSecond,
                  Dictionary<Double, Double> history_data_list,out Dictionary<Double, Double> out_data)
        {
            out_data = new Dictionary<double, double>();
            iOutSize = fftSetting.NumberOfPoints;
            m_logarithm = fftSetting.FftDisplayMode == FftDisplayMode.Log;
            iInSize = history_data_list.Count;
            Double[] double_data = new Double[iInSize];
            Double[] double_outY = new Double[iOutSize / 2];
            Double[] double_outX = new Double[iOutSize / 2];
            Int32 count = 0;
            // The keys are discarded. psd derives frequencies from dSampleRateInSecond alone and
            // treats it as the time between samples.
            foreach (var item in history_data_list)
            {
                double_data[count] = item.Value;
                count++;
            }

            Int32 StartingPoint = fftSetting.StartingPoint;
            // An out-of-range starting point falls back to 0, so the whole trace is analysed; for
            // example, StartingPoint 500 on 300 samples uses all 300.
            if (StartingPoint >= iInSize || StartingPoint < 0)
            {
                StartingPoint = 0;
            }

            Double[] segment = new Double[iInSize - StartingPoint];
            Array.Copy(double_data, StartingPoint, segment, 0, segment.Length);
            // The window here is always rectangular. If NumberOfPoints is not a supported size,
            // psd returns before filling the arrays, they stay zero, and the method returns false
            // below.
            psd(segment, dSampleRateInSecond, segment.Length,
                          WindowType.Rectangular, iOutSize, double_outY, double_outX, m_logarithm);

            //generate new data 返回一半的数据
            nData = iOutSize / 2;

            maxX = 0;
            maxY = 0;
            out_data.Clear();
            Dictionary<double, double> dict = new Dictionary<double, double>();
            for (int i = 0; i < nData; i++)
            {
                if (double_outX[i] > maxX)
                {
                    maxX = double_outX[i];
                }
                if (double_outY[i] > maxY)
                {
                    maxY = double_outY[i];
                }
                // A repeated frequency keeps the later power value.
                if (!dict.ContainsKey(double_outX[i]))
                {
                    dict.Add(double_outX[i], double_outY[i]);
                }
                else
                {
                    dict[double_outX[i]] = double_outY[i];
                }
            }
            out_data = dict;
            // maxX stays zero when every frequency is zero, which includes the unsupported-size
            // case. In log mode the powers are decibels and may all be negative, leaving maxY at
            // 0, so the zero-power test applies only in linear mode.
            if (maxX == 0 || (!m_logarithm && maxY == 0))
            {
                out_data.Clear();
                return false;
            }
            return true;
        }

        //double 数组，数组的长度，窗函数的类型，窗口FIFO大小
        private Int32 psd(Double[] pdft_data, Double dft_Ts, Int32 n_DataSize, WindowType n_TypeWin, Int32 n_FFTSize, Double[] pdft_FFTData, Double[] pdft_frq, Boolean iVisual)
        {
            // Detrends pdft_data in place, then averages power over half-overlapping frames of
            // n_FFTSize samples. Each frame is multiplied by the window, zero-padded where the
            // data run out and transformed by fft. Power per bin is divided by the frame count and
            // the window energy, and optionally converted to decibels.
            Int32 j, num, k, m;
            Int32 a, b;
            Double sumxy = 0, sumx = 0, sumy = 0;

            // Sums for a least-squares line through the samples with abscissa m/N. After scaling,
            // sumxy is the sum of (m/N)^2, sumx the sum of (m/N)*x and sumy the sum of x. D is the
            // determinant of the 2x2 normal matrix, h its inverse, and g1 and g2 the slope and
            // offset. The line is then subtracted, so offset and linear drift are removed before
            // the transform.
            for (m = 0; m < n_DataSize; m++)
            {
                sumxy += (Double)m * m;
                sumx += m * pdft_data[m];
                sumy += pdft_data[m];
            }
            sumxy = sumxy / ((Double)n_DataSize * n_DataSize);
            sumx = sumx / n_DataSize;
            Double x2 = (n_DataSize - 1) / 2.0;
            Double D = n_DataSize * sumxy - x2 * x2;
            Double h11 = n_DataSize / D, h12 = -x2 / D, h22 = sumxy / D;

            Double g1 = h11 * sumx + h12 * sumy;
            Double g2 = h12 * sumx + h22 * sumy;

            for (m = 0; m < n_DataSize; m++) pdft_data[m] -= g1 * m / n_DataSize + g2;

            //??给变化nfft赋值是为了方便循环操作
            switch (n_FFTSize)
            {
                // num is log2 of the size and is the stage count passed to fft; for example, 512
                // gives 9 stages.
                case 128:
                    num = 7;
                    break;
                case 256:
                    num = 8;
                    break;
                case 512:
                    num = 9;
                    break;
                case 1024:
                    num = 10;
                    break;
                default:
                    return PSD_FFTSIZE_ERROR;
            }

            Double[] windowFunction = new Double[n_FFTSize];
            Double[] dft_Re = new Double[n_FFTSize];
            Double[] dft_Im = new Double[n_FFTSize];
            Double win_norm = 0;


            switch (n_TypeWin)
            {
                case WindowType.Rectangular:
                    // win_norm sums the squared window values; for the rectangular window it
                    // equals n_FFTSize, for example 512.
                    for (m = 0; m < n_FFTSize; m++)
                    {
                        windowFunction[m] = 1;
                        win_norm += windowFunction[m] * windowFunction[m];
                    }
                    break;
                case WindowType.Hamming:
                    for (m = 0; m < n_FFTSize; m++)
                    {
                        windowFunction[m] = 0.54 - 0.46 * Math.Cos(M_PI_DFT * 2 * m / (n_FFTSize - 1));
                        win_norm += windowFunction[m] * windowFunction[m];
                    }
                    break;
                case WindowType.Hanning:
                    for (m = 0; m < n_FFTSize; m++)
                    {
                        windowFunction[m] = 0.5 - 0.5 * Math.Cos(M_PI_DFT * 2 * (m + 1) / (n_FFTSize + 1));
                        win_norm += windowFunction[m] * windowFunction[m];
                    }
                    break;
                case WindowType.Blackman:
                    for (m = 0; m < n_FFTSize; m++)
                    {
                        windowFunction[m] = 0.42 - 0.5 * Math.Cos(M_PI_DFT * 2 * m / (n_FFTSize - 1)) + 0.08 * Math.Cos(M_PI_DFT * 4 * m / (n_FFTSize - 1));
                        win_norm += windowFunction[m] * windowFunction[m];
                    }
                    break;
                default:
                    return PSD_WINTYPE_ERROR;
            }

            for (m = 0; m < n_FFTSize / 2; m++) pdft_FFTData[m] = 0;

            // k counts frames and b is half a frame. Each pass subtracts one hop of n_FFTSize - b
            // from a, the samples remaining. A frame is full while a - b >= 0; otherwise only a +
            // n_FFTSize - b samples are copied from offset k*(n_FFTSize - b) and the rest are
            // zeroed. For 600 samples and size 512: frame 0 covers 0..511 (a=344), frame 1 covers
            // 256..599 plus 168 zeros (a=88), then the loop stops with k=2.
            k = 0;
            a = n_DataSize;
            b = n_FFTSize / 2;

            do
            {
                a -= n_FFTSize - b;
                if (a - b >= 0)
                {
                    for (m = 0; m < n_FFTSize; m++)
                    {
                        dft_Re[m] = windowFunction[m] * pdft_data[(n_FFTSize - b) * k + m];
                        dft_Im[m] = 0;
                    }
                }
                else
                {
                    for (m = 0; m < a + n_FFTSize - b; m++)
                    {
                        dft_Re[m] = windowFunction[m] * pdft_data[(n_FFTSize - b) * k + m];
                        dft_Im[m] = 0;
                    }
                }
                // For a full frame this start is at least n_FFTSize, so nothing is zeroed.
                for (m = a + n_FFTSize - b; m < n_FFTSize; m++)
                {
                    dft_Re[m] = 0;
                    dft_Im[m] = 0;
                }
                k++;
                fft(dft_Re, dft_Im, num, 1);
                // Only the first half of the bins is accumulated: the one-sided spectrum of real
                // input.
                for (m = 0; m < n_FFTSize / 2; m++) pdft_FFTData[m] += dft_Re[m] * dft_Re[m] + dft_Im[m] * dft_Im[m];
            }
            while (a - b > 0);
            // Averaging uses the final frame count k. In log mode a bin with zero power becomes
            // negative infinity.
            for (m = 0; m < n_FFTSize / 2; m++)
            {
                if (iVisual == false)
                {
                    pdft_FFTData[m] = pdft_FFTData[m] / (k * win_norm);
                }
                else
                {
                    pdft_FFTData[m] = 10.0 * Math.Log10(pdft_FFTData[m] / (k * win_norm));
                }
            }

            for (m = 0; m < n_FFTSize / 2; m++)
            {
                // Bin spacing is 1/(n_FFTSize*dft_Ts); with 512 points and a period of 0.001 s,
                // bin 1 is about 1.95 Hz.
                pdft_frq[m] = (Double)m / (Double)n_FFTSize / dft_Ts;
            }
            return PSD_OK;
        }

        /********从此处开始为fft进行计算**************/
        private void fft(Double[] fr, Double[] fi, Int32 ldn, Int32 iS)
        {
            // In-place iterative radix-2 transform of 2^ldn complex values held in fr and fi.
            // After bit-reversal reordering, each of the ldn stages runs butterflies of span le,
            // rotating the upper input by the angle iS*pi*j/le1. With iS = 1 the angles are
            // positive; for real input the squared magnitudes that psd keeps are the same for
            // either sign.
            Int32 i, j, le, le1, ip;
            Double dArg, dWr, dWi, dTr, dTi, dUr, dUi, dVr, dVi;
            Int32 iN = 1 << ldn;

            Double dNr = iS * M_PI_DFT;

            // Reordering eg. bit reversal
            Scramble(fr, fi, iN);

            for (i = 1; i <= ldn; i++)
            {
                le = 1 << i;
                le1 = le >> 1;

                dArg = dNr / le1;
                for (j = 0; j < le1; j++)
                {
                    Double dPhi = dArg * j;
                    dWr = Math.Cos(dPhi);
                    dWi = Math.Sin(dPhi);

                    for (Int32 jA = 0; jA < iN; jA += le)
                    {
                        Int32 iA = jA + j;
                        ip = iA + le1;

                        dUr = (fr[ip] * dWr - fi[ip] * dWi);
                        dUi = (fr[ip] * dWi + fi[ip] * dWr);
                        dTr = fr[iA];
                        fr[iA] += dUr;
                        fr[ip] = dTr - dUr;
                        dVr = fi[iA];
                        fi[iA] += dUi;
                        fi[ip] = dVr - dUi;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the bit-reversal permutation the butterflies expect. j is a counter incremented
        /// in reversed bit order by toggling bits from the top down. Swapping only when j &gt; i
        /// exchanges each pair once, and 0 and n-1 map to themselves, so they are skipped. For n=8,
        /// index 1 (001) swaps with 4 (100) and 3 (011) with 6 (110).
        /// </summary>
        private void Scramble(Double[] fr, Double[] fi, Int64 n)
        {
            Int64 i;
            Int64 j;
            Int64 m;

            j = 0;
            for (i = 1; i < n - 1; i++)
            {
                m = n >> 1;
                while (((j = (j ^ m)) & m) == 0)
                {
                    m >>= 1;
                }
                if (j > i)
                {    // Swap()									
                    Swap(ref fr[i], ref fr[j]);
                    Swap(ref fi[i], ref fi[j]);
                }

            }
        }

        private void Swap(ref double first, ref double second)
        {
            double temp;

            temp = first;
            first = second;
            second = temp;
        }
    }
}
