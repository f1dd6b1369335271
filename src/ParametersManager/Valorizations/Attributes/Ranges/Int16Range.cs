using System;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Classe Int16Range.
    /// </summary>
    internal sealed class Int16Range : NumericRange
    {
        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public Int16Range() : base(Int16.MinValue, Int16.MaxValue)
        {
        }

        /// <summary>
        /// Constructeur de la classe Int16Range.
        /// </summary>
        /// <param name="min">Valeur minimale de la plage.</param>
        /// <param name="max">Valeur maximale de la plage.</param>
        public Int16Range(IComparable min,IComparable max) : base(min,max)
        {
        }

        /// <summary>
        /// Convertit un objet en Int16.
        /// </summary>
        /// <param name="valueToCheck">Objet à convertir.</param>
        /// <returns>Objet poossedant son type en Int16.</returns>
        protected override object ConvertToRangeType(object valueToCheck)
        {
            Object convertedObject;

            string valueToCheckStr = valueToCheck as String;

            if (valueToCheckStr != null)
            {
                Int16 int16Value = 0;

                if (Int16.TryParse(valueToCheckStr
                    , NumberStyles.Any
                    , CultureInfo.InvariantCulture
                    , out int16Value))
                {
                    convertedObject = int16Value;
                }
                else
                {
                    convertedObject = valueToCheck;
                }
            }
            else
            {
                try
                {
                    convertedObject = Convert.ToInt16(valueToCheck);
                }
                catch
                {
                    convertedObject = valueToCheck;
                }
            }

            return convertedObject;
        }

        /// <summary>
        /// Renvoi la nouvelle plage comportant les valeurs spécifiées.
        /// </summary>
        /// <param name="max">Valeur maximale de la plage.</param>
        /// <param name="min">Valeur minimale de la plage.</param>
        /// <returns>La plage comportant les valeurs.</returns>
        protected override NumericRange CreateNumericRange(System.IComparable max, System.IComparable min)
        {
            return new Int16Range(min, max);
        }

        /// <summary>
        /// Renvoi la valeur précédente en considérant l'entier comme cyclique.
        /// </summary>
        /// <param name="value">Valeur.</param>
        /// <returns>La valeur précédente.</returns>
        protected override System.IComparable GetPreviousValue(object value)
        {
            Int16 previousValue;

            try
            {
                previousValue = (Int16)((Int16)value - 1);
            }
            catch
            {
                previousValue = 0;
            }
            return previousValue;
        }

        /// <summary>
        /// Renvoi la valeur suivante en considérant l'entier comme cyclique.
        /// </summary>
        /// <param name="value">Valeur.</param>
        /// <returns>La valeur suivante.</returns>
        protected override System.IComparable GetNextValue(object value)
        {
            Int16 nextValue;

            try
            {
                nextValue = (Int16)((Int16)value + 1);
            }
            catch
            {
                nextValue = 0;
            }
            return nextValue;
        }
    }
}
