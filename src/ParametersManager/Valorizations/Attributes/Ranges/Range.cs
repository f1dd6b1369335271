using System;
using ParametersManager.Descriptors.DataTypes;
using System.Collections.Generic;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    internal class RangeConstants
    {
        [Flags]
        public enum RangeState
        {
            None = 0,
            /// <summary>
            /// Indique si la gamme utilisée est une gamme par défaut statique ou non
            /// </summary>
            DefaultStaticRange = 1<<0,
            /// <summary>
            /// Indique si on vérifie la range
            /// </summary>
            CheckRangeEnabled = 1<<1
        }
    }


    /// <summary>
    /// Implémentation d'interface IRange.
    /// </summary>
    public class Range : IValueRange, IRange
    {
        #region attributes

        /// <summary>
        /// Range interne contenant les gammes de valeurs.
        /// </summary>
        private InternalRange internalRange;

        private RangeConstants.RangeState state;

        #endregion

        #region constructors

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public Range() 
        {
            CheckRangeEnabled = true;
        }

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="dataType">Type du paramètre qui possède la gamme.</param>
        public Range(IDataType dataType) : this()
        {
            UpdateInternalRange(dataType, dataType.GetRange());           
        }

        #endregion

        #region IRange Members

        /// <summary>
        /// Liste de gammes de valeurs autorisées.
        /// </summary>
        public IList<IValueRange> AllowedValues
        {
            get
            {
                InitializeInternalRange();
                //return the clone of values list
                lock (internalRange)
                {
                    return new List<IValueRange>(internalRange.AllowedValues);
                }
                
            }
        }

        /// <summary>
        /// Liste de gammes de valeurs interdites.
        /// </summary>
        public IList<IValueRange> ForbiddenValues
        {
            get
            {
                InitializeInternalRange();
                //return the clone of values list
                lock (internalRange)
                {
                    return new List<IValueRange>(internalRange.ForbiddenValues);
                }

               
            }
        }

        #endregion
        
        #region public methods
        /// <summary>
        /// Ajoute une valeur autorisée.
        /// </summary>
        /// <param name="allowedValue">Valeur autorisée.</param>
        public void AddAllowedValue(object allowedValue)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                //if we haven't directly modified the internal range (i.e if the internal range is the static default one) cloning it
                PrepareInternalRangeForModification();

                AddToValues(internalRange.AllowedValues, allowedValue);
                RemoveFromValues(internalRange.ForbiddenValues, allowedValue);
            }
        }

        /// <summary>
        /// Ajoute une valeur autorisée non optimise a la range
        /// </summary>
        /// <param name="allowedValue">Valeur autorisée.</param>
        public void AddRawAllowedValue(object allowedValue)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                PrepareInternalRangeForModification();
                AddToValues(internalRange.AllowedValues, allowedValue);
            }
        }
        /// <summary>
        /// Ajoute une valeur interdite.
        /// </summary>
        /// <param name="forbiddenValue">Valeur interdite</param>
        public void AddForbiddenValue(object forbiddenValue)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                //if we haven't directly modified the internal range (i.e if the internal range is the static default one) cloning it
                PrepareInternalRangeForModification();
                AddToValues(internalRange.ForbiddenValues, forbiddenValue);
                RemoveFromValues(internalRange.AllowedValues, forbiddenValue);
            }
        }

        /// <summary>
        /// Ajoute une valeur interdite non optimisée a la range
        /// </summary>
        /// <param name="forbiddenValue">Valeur interdite</param>
        public void AddRawForbiddenValue(object forbiddenValue)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                PrepareInternalRangeForModification();
                AddToValues(internalRange.ForbiddenValues, forbiddenValue);
            }
        }


        /// <summary>
        /// Supprime une valeur autorisée.
        /// </summary>
        /// <param name="allowedValue">Valeur autorisée.</param>
        public void RemoveAllowedValue(object allowedValue)
        {
            AddForbiddenValue(allowedValue);
        }
        /// <summary>
        /// Supprime une valeur interdite.
        /// </summary>
        /// <param name="forbiddenValue">Valeur interdite.</param>
        public void RemoveForbiddenValue(object forbiddenValue)
        {
            AddAllowedValue(forbiddenValue);
        }
        #endregion

        #region properties
        /// <summary>
        /// Booleen qui spécifie si on effectue la vérification de range lors de l'affectation de valeur
        /// </summary>
        public bool CheckRangeEnabled
        {
            get
            {
                return _isCheckRangeEnabled(state);
            }
            set
            {
                //if the current state is different from the given one we change the state bits
                if (_isCheckRangeEnabled(state) != value)
                {
                    state ^= RangeConstants.RangeState.CheckRangeEnabled;
                }
            }
        }
        /// <summary>
        /// Booleen qui spécifie si la plage est la plage par défaut
        /// </summary>
        public bool IsDefaultRange
        { 
            get
            {
                return _isDefaultStaticRange(state);
            }
        }
        #endregion

        #region private methods

        private void InitializeInternalRange()
        {
            if (internalRange == null)
            {
                internalRange = new InternalRange();
            }
        }

        /// <summary>
        /// Renvoi un booleen spécifiant si la valeur appartient à la plage.
        /// </summary>
        /// <param name="valueToCheck">Valeur.</param>
        /// <returns>Booleen spécifiant si la valeur appartient à la plage.</returns>
        public bool IsInRange(object valueToCheck)
        {
            bool isInRange = false;
            bool isForbidden = false;

            if (CheckRangeEnabled)
            {
                if (internalRange != null)
                {
                    lock (internalRange)
                    {
                        foreach (IValueRange forbiddenRange in internalRange.ForbiddenValues)
                        {
                            if (forbiddenRange.IsInRange(valueToCheck))
                            {
                                isForbidden = true;
                                break;
                            }
                        }

                        if (!isForbidden)
                        {
                            foreach (IValueRange valueRange in internalRange.AllowedValues)
                            {
                                if (valueRange.IsInRange(valueToCheck))
                                {
                                    isInRange = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //if we don't check the range the it's always valid
                isInRange = true;
            }
            return isInRange;
        }

        private void RemoveFromValues(List<IValueRange> values, object value)
        {
            //we fetch the range in which the value to remove is included
            IValueRange valueRangeToRemove = null;
            foreach (IValueRange range in values)
            {
                if (range.IsInRange(value))
                {
                    valueRangeToRemove = range;
                    break;
                }
            }

            if (valueRangeToRemove != null)
            {
                //if the range is a SetRange we remove the value :
                if (typeof(SetRange).IsInstanceOfType(valueRangeToRemove))
                {
                    SetRange valuesSet = (SetRange)valueRangeToRemove;
                    valuesSet.RemoveValue(value);
                    //if the value set range is now empty we remove it 
                    //from the current values
                    if (valuesSet.Count == 0)
                    {
                        values.Remove(valuesSet);
                    }
                }
                //if the range is a NumericRange we split it in Two
                else if (typeof(NumericRange).IsInstanceOfType(valueRangeToRemove))
                {
                    NumericRange operationRange = (NumericRange)valueRangeToRemove;
                    IValueRange[] newValueRanges = operationRange.Split(value);
                    values.Remove(valueRangeToRemove);
                    values.AddRange(newValueRanges);
                }
            }
        }

        private void AddToValues(ICollection<IValueRange> values,object value)
        {
            bool isIncluded = false;

            //search for an already created Set range to add the 
            //new value into

            SetRange setValueRange = null;

            //verify if a set range has already been declared
            foreach (IValueRange existingRange in values)
            {
                if (typeof(ISetRange).IsInstanceOfType(existingRange))
                {
                    setValueRange = (SetRange)existingRange;
                    break;
                }
            }

            //verify if the given value is already included in an existing range
            foreach (IValueRange existingRange in values)
            {
                if (existingRange.IsInRange(value))
                {
                    isIncluded = true;
                    break;
                }
            }


            //if the value doesn't already exists in a range we add it.    
            if (!isIncluded)
            {
                //if no set range has been previously declared, we declare one
                if (setValueRange == null)
                {
                    setValueRange = new SetRange();
                    values.Add(setValueRange);
                }
                setValueRange.AddValue(value);
            }
        }

        private static bool _isCheckRangeEnabled(RangeConstants.RangeState s)
        {
            return (s & RangeConstants.RangeState.CheckRangeEnabled) == RangeConstants.RangeState.CheckRangeEnabled;
        }

        private static bool _isDefaultStaticRange(RangeConstants.RangeState s)
        {
            return (s & RangeConstants.RangeState.DefaultStaticRange) == RangeConstants.RangeState.DefaultStaticRange;
        }

        private void PrepareInternalRangeForModification()
        {
            //if this parameter is using a metadata default range and a first call is made to a modification method we must clone the range
            //as we are about to modify it
            if (_isDefaultStaticRange(state) && internalRange != null)
            {
                lock (internalRange)
                {
                    internalRange = internalRange.Clone();
                    state &= ~RangeConstants.RangeState.DefaultStaticRange;
                }
            }
            
        }

        #endregion

        #region	logic
        private void UpdateInternalRange(IDataType dataType, String newRange)
        {
            Clear();

            if (!String.IsNullOrEmpty(newRange))
            {
                char[] charString = newRange.ToCharArray();
                bool isAllowed = false;
                int rangeStartIndex = 0;
                int indexWithinRange = 0;

                for (int index = 0; index < charString.Length; index = indexWithinRange + 1)
                {
                    if (charString[index] == '+')
                    {
                        isAllowed = true;
                        rangeStartIndex = index + 1;
                    }
                    else if (charString[index] == '-')
                    {
                        isAllowed = false;
                        rangeStartIndex = index + 1;
                    }
                    else
                    {
                        isAllowed = true;
                        rangeStartIndex = index;
                    }

                    //Numeric range case
                    if (charString[rangeStartIndex] == '[')
                    {
                        try
                        {
                            indexWithinRange = newRange.IndexOf(']', rangeStartIndex + 1);
                            String[] limits = newRange.Substring
                                (rangeStartIndex + 1
                                , (indexWithinRange - rangeStartIndex - 1))
                                .Split(AttributsConstants.rangeValueSep,StringSplitOptions.RemoveEmptyEntries);
                                
                            NumericRange numRange = dataType.CreateValueRange(dataType.ParseStringValue(limits[0]), dataType.ParseStringValue(limits[1]));

                            if (isAllowed)
                            {
                                AddAllowedValueRange(numRange);
                            }
                            else
                            {
                                AddForbiddenValueRange(numRange);
                            }
                        }
                        catch
                        {
                            break;
                        }
                    }

                    //Set range case
                    else if (charString[rangeStartIndex] == '{')
                    {
                        try
                        {
                            indexWithinRange = newRange.IndexOf('}', rangeStartIndex + 1);
                            String[] valuesStr = newRange.Substring
                                (rangeStartIndex + 1
                                , (indexWithinRange - rangeStartIndex - 1))
                                .Split(AttributsConstants.setValueSep, StringSplitOptions.RemoveEmptyEntries);

                            foreach (String value
                                in valuesStr)
                            {
                                object objValueToAdd = dataType.ParseStringValue(value);

                                if (isAllowed)
                                {
                                    AddRawAllowedValue(objValueToAdd);
                                }
                                else
                                {
                                    AddRawForbiddenValue(objValueToAdd);
                                }
                            }
                        }
                        catch
                        {
                            break;
                        }
                    }

                    //Error case
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ajoute une plage de valeurs autorisées.
        /// </summary>
        /// <param name="range">Plage.</param>
        public void AddAllowedValueRange(NumericRange range)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                PrepareInternalRangeForModification();
                internalRange.AllowedValues.Add(range);
            }
        }
        
        /// <summary>
        /// Ajoute une plage de valeurs interdites.
        /// </summary>
        /// <param name="range">Plage.</param>
        public void AddForbiddenValueRange(NumericRange range)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                PrepareInternalRangeForModification();
                internalRange.ForbiddenValues.Add(range);
            }
        }

        /// <summary>
        /// Ajoute une plage de valeurs autorisées.
        /// </summary>
        /// <param name="range">Plage.</param>
        public void AddAllowedRange(IValueRange range)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                PrepareInternalRangeForModification();
                internalRange.AllowedValues.Add(range);
            }
        }

        /// <summary>
        /// Ajoute une plage interdite.
        /// </summary>
        /// <param name="range">Plage.</param>
        public void AddForbiddenRange(IValueRange range)
        {
            InitializeInternalRange();
            lock (internalRange)
            {
                PrepareInternalRangeForModification();
                internalRange.ForbiddenValues.Add(range);
            }
        }

        /// <summary>
        /// Efface la range.
        /// </summary>
        public void Clear()
        {
            if(internalRange != null)
            {
                lock (internalRange)
                {
                    PrepareInternalRangeForModification();

                    internalRange.AllowedValues.Clear();
                    internalRange.ForbiddenValues.Clear();
                }
            }
        }

        public InternalRange InternalRange
        {
            get
            {
                return internalRange;
            }
        }

        public void SetDefaultStaticRange(InternalRange defaultStaticRange)
        {
            internalRange = defaultStaticRange;
            state |= RangeConstants.RangeState.DefaultStaticRange;
        }


        public virtual void UpdateRange(IDataType dataType, String newRange)
        { 
            //if the new range is identical to the default range solve by indicating the range to set is the cache default one
            if (dataType.GetRange() == newRange && dataType.GetDefaultRange() != null)
            {
                //we use the internal range of the cache metadata default range
                SetDefaultStaticRange(dataType.GetDefaultRange().InternalRange);
            }
            else
            {
                UpdateInternalRange(dataType, newRange);
            }
        }

        #endregion
    }
}
