using System;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Classe UInt16Range.
    /// </summary>
    internal sealed class UInt16Range : NumericRange
    {
        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public UInt16Range() : base((UInt16)0, UInt16.MaxValue)
        {
        }

        /// <summary>
        /// Constructeur de la classe UInt16Range.
        /// </summary>
        /// <param name="min">Valeur minimale de la plage.</param>
        /// <param name="max">Valeur maximale de la plage.</param>
        public UInt16Range(IComparable min,IComparable max) : base(min,max) 
        {
        }

        /// <summary>
        /// Convertit un objet en UInt16.
        /// </summary>
        /// <param name="valueToCheck">Objet à convertir.</param>
        /// <returns>Objet poossedant son type en UInt16.</returns>
        protected override object ConvertToRangeType(object valueToCheck)
        {
            Object convertedObject;
            
            string valueToCheckStr = valueToCheck as String;

            if (valueToCheckStr != null)
            {
                UInt16 uint16Value = 0;

                if (UInt16.TryParse(valueToCheckStr
                    , NumberStyles.Any
                    , CultureInfo.InvariantCulture
                    , out uint16Value))
                {
                    convertedObject = uint16Value;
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
                    convertedObject = Convert.ToUInt16(valueToCheck);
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
            return new UInt16Range(min, max);
        }

        /// <summary>
        /// Renvoi la valeur précédente en considérant l'entier comme cyclique.
        /// </summary>
        /// <param name="value">Valeur.</param>
        /// <returns>La valeur précédente.</returns>
        protected override System.IComparable GetPreviousValue(object value)
        {
            UInt16 previousValue;

            try
            {
                previousValue = (UInt16)((UInt16)value - 1);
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
            UInt16 nextValue;
            
            try
            {
                nextValue = (UInt16)((UInt16)value + 1);
            }
            catch
            {
                nextValue = 0;
            }
            return nextValue;
        }
    }
}
