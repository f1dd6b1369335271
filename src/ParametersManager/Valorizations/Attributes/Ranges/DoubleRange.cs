using System;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Classe de gestion des ranges de double.
    /// </summary>
    internal sealed class DoubleRange : NumericRange
    {
        /// <summary>
        /// Constructeur par defaut.
        /// </summary>
        public DoubleRange()
            : base(Int16.MinValue, Int16.MaxValue)
        {
        }

        /// <summary>
        /// Constructeur.
        /// </summary>
        public DoubleRange(IComparable min, IComparable max)
            : base(min, max)
        {
        }

        /// <summary>
        /// Converti une valeur dans le type de range (double).
        /// </summary>
        /// <param name="valueToCheck">Valeur à convertir</param>
        /// <returns>
        /// Valeur convertie si ok, 
        /// fourni dans valueToCheck sinon.
        /// </returns>
        protected override object ConvertToRangeType(object valueToCheck)
        {
            object result;
            string aux = valueToCheck as string;
            if (aux != null)
            {
                // S'il s'agit d'une chaînes
                // Analyse la chaîne.
                double convertedValue = 0;
                if (Double.TryParse(aux, NumberStyles.Any, CultureInfo.InvariantCulture, out convertedValue))
                {
                    result = convertedValue;
                }
                else
                {
                    result = valueToCheck;
                }

            }
            else
            {
                try
                {
                    result = Convert.ToDouble(valueToCheck);
                }
                catch
                {
                    result = valueToCheck;
                }
            }

            return result;
        }

        /// <summary>
        /// Crée un range de même type que ce range.
        /// </summary>
        protected override NumericRange CreateNumericRange(IComparable max, IComparable min)
        {
            return new DoubleRange(min, max);
        }

        /// <summary>
        /// Calcul et fournit la valeur précédente de la valeur donnée.
        /// </summary>
        protected override IComparable GetPreviousValue(Object value)
        {
            double result;

            try
            {
                result = StepDouble((double)value, false);
            }
            catch
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Calcul et fournit la valeur suivante de la valeur donnée.
        /// </summary>
        protected override IComparable GetNextValue(Object value)
        {
            double result;

            try
            {
                result = StepDouble((double)value, true);
            }
            catch
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Fournit la valeur double représentable adjacente (suivante ou précédente).
        /// </summary>
        private static double StepDouble(double x, bool up)
        {
            if (double.IsNaN(x) || (up ? double.IsPositiveInfinity(x) : double.IsNegativeInfinity(x)))
            {
                return x;
            }
            if (x == 0)
            {
                return up ? double.Epsilon : -double.Epsilon;
            }
            long bits = BitConverter.DoubleToInt64Bits(x);
            bits += ((x > 0) == up) ? 1 : -1;
            return BitConverter.Int64BitsToDouble(bits);
        }
    }
}
