using System;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Classe UInt32Range.
    /// </summary>
    internal sealed class UInt32Range : NumericRange
    {
        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public UInt32Range() : base((UInt32)0, UInt32.MaxValue)
        {
        }

        /// <summary>
        /// Constructeur de la classe UInt32Range.
        /// </summary>
        /// <param name="min">Valeur minimale de la plage.</param>
        /// <param name="max">Valeur maximale de la plage.</param>
        public UInt32Range(IComparable min, IComparable max)
            : base(min, max)
        {
        }

        /// <summary>
        /// Convertit un objet en UInt32.
        /// </summary>
        /// <param name="valueToCheck">Objet à convertir.</param>
        /// <returns>Objet poossedant son type en UInt32.</returns>
        protected override object ConvertToRangeType(object valueToCheck)
        {
            Object convertedObject;

            string valueToCheckStr = valueToCheck as String;

            if (valueToCheckStr != null)
            {
                UInt32 uint32Value = 0;

                if (UInt32.TryParse(valueToCheckStr
                    , NumberStyles.Any
                    , CultureInfo.InvariantCulture
                    , out uint32Value))
                {
                    convertedObject = uint32Value;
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
                    convertedObject = Convert.ToUInt32(valueToCheck);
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
            return new UInt32Range(min, max);
        }

        /// <summary>
        /// Renvoi la valeur précédente en considérant l'entier comme cyclique.
        /// </summary>
        /// <param name="value">Valeur.</param>
        /// <returns>La valeur précédente.</returns>
        protected override System.IComparable GetPreviousValue(object value)
        {
            UInt32 previousValue;

            try
            {
                previousValue = (UInt32)value - 1;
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
            UInt32 nextValue;

            try
            {
                nextValue = (UInt32)value + 1;
            }
            catch
            {
                nextValue = 0;
            }
            return nextValue;
        }
    }
}
