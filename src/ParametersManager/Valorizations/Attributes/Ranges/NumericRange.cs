using System;


namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Plage de valeurs numériques possédant un maximum et un minimum.
    /// </summary>
    public abstract class NumericRange : IValueRange,INumericRange
    {
        #region attributes

        /// <summary>
        /// Valeur Maximale de la plage.
        /// </summary>
        private IComparable maxValue;

        /// <summary>
        /// Valeur minimale de la plage.
        /// </summary>
        private IComparable minValue;

        private readonly Type baseType;

        #endregion

        #region constructors

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="minValue">Valeur minimale de la plage.</param>
        /// <param name="maxValue">Valeur maximale de la plage.</param>
        protected NumericRange(IComparable minValue, IComparable maxValue)
        {
            MINValue = minValue;
            MAXValue = maxValue;

            baseType = MINValue.GetType();
        }
        #endregion

        #region abstract methods

        /// <summary>
        /// Convertit un objet pour qu'il possède le même type que le type de la plage.
        /// </summary>
        /// <param name="valueToCheck">Objet à palcer dans la plage et a convertir</param>
        /// <returns>Objet possedant le même type que le type de la plage.</returns>
        protected abstract object ConvertToRangeType(object valueToCheck);

        /// <summary>
        /// Renvoi la nouvelle plage comportant les valeurs spécifiées.
        /// </summary>
        /// <param name="max">Valeur maximale de la plage.</param>
        /// <param name="min">Valeur minimale de la plage.</param>
        /// <returns>La plage comportant les valeurs.</returns>
        protected abstract NumericRange CreateNumericRange(System.IComparable max, System.IComparable min);

        /// <summary>
        /// Renvoi la valeur précédente en considérant l'enum comme cyclique.
        /// </summary>
        /// <param name="value">Valeur.</param>
        /// <returns>La valeur précédente.</returns>
        protected abstract System.IComparable GetPreviousValue(object value);

        /// <summary>
        /// Renvoi la valeur suivante en considérant l'enum comme cyclique.
        /// </summary>
        /// <param name="value">Valeur.</param>
        /// <returns>La valeur suivante.</returns>
        protected abstract System.IComparable GetNextValue(object value);

        #endregion

        #region properties

        /// <summary>
        /// Valeur maximale de la plage.
        /// </summary>
        private IComparable MAXValue
        {
            get
            {
                lock (this)
                {
                    return maxValue;
                }   
            }
            set
            {
                lock (this)
                {
                    maxValue = value;
                }
            }
        }

        /// <summary>
        /// Valeur minimale de la plage.
        /// </summary>
        private IComparable MINValue
        {
            get
            {
                lock (this)
                {
                    return minValue;
                }
            }
            set
            {
                lock (this)
                {
                    minValue = value;
                }
            }
        }

        /// <summary>
        /// Valeur maximale de la plage.
        /// </summary>
        public object MaxValue
        {
            get
            {
                return MAXValue;
            }
        }

        /// <summary>
        /// Valeur minimale de la plage.
        /// </summary>
        public object MinValue
        {
            get
            {
                return MINValue;
            }
        }


        #endregion

        #region IRange Members

        /// <summary>
        /// Renvoi un booleen spécifiant si la valeur appartient à la plage.
        /// </summary>
        /// <param name="valueToCheck">Valeur à tester.</param>
        /// <returns>Booleen spécifiant si la valeur appartient à la plage.</returns>
        public bool IsInRange(object valueToCheck)
        {
            bool isInRange = false;

            object convertedValueToCheck = ConvertToRangeType(valueToCheck);

            if (baseType.IsInstanceOfType(convertedValueToCheck)
                &&
                MINValue.CompareTo(convertedValueToCheck) <= 0 
                && 
                MAXValue.CompareTo(convertedValueToCheck) >= 0)
            {
                isInRange = true;
            }
            return isInRange;
        }

        /// <summary>
        /// Renvoi un booleen spécifiant si la valeur est inférieure à la plage.
        /// </summary>
        /// <param name="valueToCheck">Valeur à tester.</param>
        /// <returns>Booleen spécifiant si la valeur est inférieure à la plage.</returns>
        public bool IsBeforeRange(object valueToCheck)
        {
            bool isInRange = false;

            object convertedValueToCheck = ConvertToRangeType(valueToCheck);

            if (baseType.IsInstanceOfType(convertedValueToCheck)
                &&
                MINValue.CompareTo(convertedValueToCheck) > 0)
            {
                isInRange = true;
            }
            return isInRange;
        }

        /// <summary>
        /// Renvoi un booleen spécifiant si la valeur est supérieure à la plage.
        /// </summary>
        /// <param name="valueToCheck">Valeur à tester.</param>
        /// <returns>Booleen spécifiant si la valeur est supérieure à la plage.</returns>
        public bool IsAfterRange(object valueToCheck)
        {
            bool isInRange = false;

            object convertedValueToCheck = ConvertToRangeType(valueToCheck);

            if (baseType.IsInstanceOfType(convertedValueToCheck)
                &&
                MAXValue.CompareTo(convertedValueToCheck) < 0)
            {
                isInRange = true;
            }
            return isInRange;
        }

        /// <summary>
        /// Separe une range en 2 ranges par rapport a la valeur spécifiée
        /// </summary>
        /// <param name="value">Valeur de separation</param>
        /// <returns>
        ///     Tableau de plage de valeurs possedant :
        ///         - 2 plages de valeurs lorsque le value est à l'intérieur de la range
        ///         - 1 plage de valeurs lorsque value est égal à MINValue ou MAXValue
        ///         - un tableau vide lorsque la range ne contient plus de valeur (MINValue == MAXValue == value)
        /// </returns>
        public virtual IValueRange[] Split(object value)
        {
            IValueRange[] newRange;
            //if the value is equal to the value range min value we return a new range containing the next value to the min
            if (MINValue.CompareTo(value) == 0)
            {
                System.IComparable newMinimum = GetNextValue(MINValue);
                IValueRange newMinimumRange = GetNewRange(newMinimum, MAXValue);

                if (newMinimumRange != null)
                {
                    newRange = new IValueRange[] { newMinimumRange };
                }
                else
                {
                    newRange = new IValueRange[0];
                }
            }
            //if the value is equal to the value range max value we return a new ragne containing the value preceeding the new max
            else if (MAXValue.CompareTo(value) == 0)
            {
                System.IComparable newMaximum = GetPreviousValue(MAXValue);
                IValueRange newMaximumRange = GetNewRange(MINValue , newMaximum);

                if (newMaximumRange != null)
                {
                    newRange = new IValueRange[] { newMaximumRange };
                }
                else
                {
                    newRange = new IValueRange[0];
                }
            }
            //default case : the value is included in the value range and we return 2 new ranges
            else
            {
                System.IComparable newMinimum = GetNextValue(value);
                System.IComparable newMaximum = GetPreviousValue(value);

                IValueRange minimumRange = GetNewRange(MINValue, newMaximum);
                IValueRange maximumRange = GetNewRange(newMinimum, MAXValue);

                newRange = new IValueRange[] { minimumRange, maximumRange };
            }

            return newRange;

        }


        #endregion

        private IValueRange GetNewRange(IComparable min, IComparable max)
        {
            IValueRange newValueRange = null;
            if (max.CompareTo(min) == 0)
            {
                newValueRange = new SetRange(max);
            }
            else if (max.CompareTo(min) > 0)
            {
                newValueRange = CreateNumericRange(max, min);
            }
            return newValueRange;
        }
    }
}
