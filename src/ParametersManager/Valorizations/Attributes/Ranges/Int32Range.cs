using System;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Classe Int32Range.
    /// </summary>
    internal sealed class Int32Range : NumericRange
    {
        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public Int32Range() : base(Int32.MinValue, Int32.MaxValue)
        {
        }

        /// <summary>
        /// Constructeur de la classe Int32Range.
        /// </summary>
        /// <param name="min">Valeur minimale de la plage.</param>
        /// <param name="max">Valeur maximale de la plage.</param>
        public Int32Range(IComparable min, IComparable max) : base(min, max)
        {
        }

        /// <summary>
        /// Convertit un objet en Int32.
        /// </summary>
        /// <param name="valueToCheck">Objet à convertir.</param>
        /// <returns>Objet poossedant son type en Int32.</returns>
        protected override object ConvertToRangeType(object valueToCheck)
        {
            Object convertedObject;

            string valueToCheckStr = valueToCheck as String;

            if (valueToCheckStr != null)
            {
                Int32 int32Value = 0;

                if (Int32.TryParse(valueToCheckStr
                    , NumberStyles.Any
                    , CultureInfo.InvariantCulture
                    , out int32Value))
                {
                    convertedObject = int32Value;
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
                    convertedObject = Convert.ToInt32(valueToCheck);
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
            return new Int32Range(min, max);
        }

        /// <summary>
        /// Renvoi la valeur précédente en considérant l'entier comme cyclique.
        /// </summary>
        /// <param name="value">Valeur.</param>
        /// <returns>La valeur précédente.</returns>
        protected override System.IComparable GetPreviousValue(object value)
        {
            Int32 previousValue;

            try
            {
                previousValue = (Int32)value - 1;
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
            Int32 nextValue;

            try
            {
                nextValue = (Int32)value + 1;
            }
            catch
            {
                nextValue = 0;
            }
            return nextValue;
        }
    }
}
