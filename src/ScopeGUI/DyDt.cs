using System.Collections.Generic;

namespace ScopeGUI
{
    /// <summary>
    ///which calculate differential for two data reset.(Y/X)
    /// </summary>
    public class DyDt
    {
        /// <summary>
        /// calculate the dy/dt of the curve
        /// </summary>
        /// <param name="data">data point of the original curve</param>
        /// <returns>data point of the dyt curve</returns>
        public Dictionary<double, double> CalcDyDt(Dictionary<double, double> data)
        {
            var dict = new Dictionary<double, double>();
            var x = data.Keys;
            var y = data.Values;
            double[] xArray = new double[data.Count];
            double[] yArray = new double[data.Count];
            x.CopyTo(xArray, 0);
            y.CopyTo(yArray, 0);
            for (int i = 0; i < xArray.Length; i++)
            {
                double dydt = 0;
                if (i < xArray.Length - 1)
                {
                    dydt = (yArray[i] - yArray[i + 1]) / (xArray[i] - xArray[i + 1]);

                    dict.Add(xArray[i], dydt);
                }
                else
                {
                    break;
                }
            }
            return dict;
        }
    }
}
