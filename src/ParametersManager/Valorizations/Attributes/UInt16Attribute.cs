#define TRACE
using System;
using System.Globalization;
#region Using
using ParametersManager.Valorizations.Parameters;
#endregion

namespace ParametersManager.Valorizations.Attributes
{
    // Classe des attributes de type entier non signé.
    public sealed class UInt16Attribute: Attribute, IIncrementable
    {
    #region Fields

        // Valeur interne.
        private UInt16 internalValue = 0;

        // Valeur persistée.
        private UInt16 persistedValue = 0;

        #endregion

    #region attribut constructor

        // Constructeur.
        public UInt16Attribute(ParametersManager.Descriptors.DataTypes.IDataType type,
                               string myId,  
                               bool asConstant, 
                               string initialValue)
           : base(type, myId, asConstant, initialValue)
        {
            // initialise la valeur
            internalValue = (UInt16)type.ParseStringValue(initialValue);
            
            // La valeur persistante correspond à la valeur créée.
            persistedValue = internalValue;
        }

        #endregion

    #region value propertie

        // Accès à la valeur de l'attribut.
        public UInt16 Value
        {
            get { return this.InternalValue; }

            set
            {
                ChangeValue(null, value);
            }
        }

    #endregion


    #region internal propertie

        private UInt16 InternalValue
        {
            get { return internalValue; }
            set { internalValue = value; }
        }

    #endregion

    #region persisted propertie

        private UInt16 PersistedValue
        {
            get { return persistedValue; }
            set
            {
                persistedValue = value;
                IElement aux = this.Parent;
                IParameter parameter = this.Parent as IParameter;

                // On recherche si l'attribut à un parent IParameter .
                while (parameter == null && aux != null)
                {
                    parameter = aux as IParameter;
                    aux = aux.Parent;
                }

                if (parameter != null) parameter.IsModifiedFromDefault = true;

            }   
        }

    #endregion

    #region modified propertie

        public override bool Modified
        {
            get
            {
                return (this.InternalValue != this.PersistedValue);
            }
        }

    #endregion

    #region method Implementation

        // Applique les modifications de l'attribut.
        public override bool ApplyChanges()
        {
            this.PersistedValue = this.InternalValue;
            return true;
        }

        // Annule les modifications de l'attribut.
        public override bool CancelChanges()
        {
            this.InternalValue = this.PersistedValue;
            this.NotifyValueChanged(this, false);
            return true;
        }

        // Change la valeur exprimée sous la forme octets.
        private void ChangeValue(object sender, UInt16 newValue)
        {
            ChangeValue(sender, newValue, true);
        }

        private void ChangeValue(object sender, UInt16 newValue, bool applyToPersistedValue)
        {
            if (InternalValue != newValue)
            {
                this.InternalValue = newValue;
                if (applyToPersistedValue)
                {
                    this.PersistedValue = this.internalValue;
                }
                
                NotifyValueChanged(sender, applyToPersistedValue);
            }
        }

        // Fournie la valeur en hexadécimal.
        public override string AsHexString()
        {
            return string.Format(CultureInfo.InvariantCulture, 
                                 "{0:x}", 
                                 this.InternalValue);
        }

        // Fournie la valeur persistée en hexadécimal.
        public override string PersistedValueAsHexString()
        {
            return string.Format(CultureInfo.InvariantCulture, 
                                 "{0:x}", 
                                 this.PersistedValue);
        }

        // Fournie la valeur en décimal.
        public override string AsString()
        {
            return this.InternalValue.ToString(CultureInfo.InvariantCulture);
        }

        // Fournie la valeur persistée en décimal.
        public override string PersistedValueAsString()
        {
            return this.PersistedValue.ToString(CultureInfo.InvariantCulture);
        }

        // Fournie la valeur sous la forme octets.
        public override byte[] AsBytes()
        {
            return BitConverter.GetBytes(InternalValue);
        }
        
        // Fournie la valeur sous la forme octets.
        public override byte[] PersistedValueAsBytes()
        {
            return BitConverter.GetBytes(PersistedValue);
        }

        protected override bool From(object sender, Object value)
        {
            bool result = true;

            try
            {
                UInt16 newValue = Convert.ToUInt16(value, CultureInfo.InvariantCulture);
                
                if (RangeCheckRequired && this.Range != null)
                {
                    result = this.Range.IsInRange(newValue);
                }
                
                if (result)
                {
                    ChangeValue(sender, newValue);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        protected override bool From(object sender, Object value, bool applyToPersistedValue)
        {
            bool result = true;

            try
            {
                UInt16 newValue = Convert.ToUInt16(value, CultureInfo.InvariantCulture);
                
                if (RangeCheckRequired && this.Range != null)
                {
                    result = this.Range.IsInRange(newValue);
                }
                
                if (result)
                {
                    ChangeValue(sender, newValue, applyToPersistedValue);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            
            return result;
        }

        protected override bool FromString(object sender, String value)
        {
            return ChangeValueFromString(sender, value);
        }

        protected override bool FromString(object sender, String value, bool applyToPersistedValue)
        {
            return ChangeValueFromString(sender, value, applyToPersistedValue);
        }
        
        //Effectue le changement de valeur.
        private bool ChangeValueFromString(object sender, String value)
        {
            UInt16 newVal;
            
            bool result = UInt16.TryParse(value, out newVal);
            
            if (result && RangeCheckRequired && this.Range != null)
            {
                result = this.Range.IsInRange(newVal);
            }
            
            if (result)
            {
                ChangeValue(sender, newVal);
                result = true;
            }

            return result;
        }

        //Effectue le changement de valeur.
        private bool ChangeValueFromString(object sender, String value, bool applyToPersistedValue)
        {
           
            UInt16 newVal;

            bool result = UInt16.TryParse(value, out newVal);

            if (result && RangeCheckRequired && this.Range != null)
            {
                result = this.Range.IsInRange(newVal);
            }

            if (result)
            {
                ChangeValue(sender, newVal, applyToPersistedValue);
                result = true;
            }

            return result;
        }

        protected override bool FromHexString(object sender, String value)
        {
            bool result = true;

            try
            {
                UInt16 newValue = Convert.ToUInt16(value, 16);               
                if (RangeCheckRequired && this.Range != null)
                {
                    result = this.Range.IsInRange(newValue);
                }
               
                if (result)
                {
                    ChangeValue(sender, newValue);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        protected override bool FromHexString(object sender, String value, bool applyToPersistedValue)
        {
            bool result = true;

            try
            {
                UInt16 newValue = Convert.ToUInt16(value, 16);
                
                if (RangeCheckRequired && this.Range != null)
                {
                    result = this.Range.IsInRange(newValue);
                }
                
                if (result)
                {
                    ChangeValue(sender, newValue, applyToPersistedValue);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public override object AsObject()
        {
            return this.InternalValue;
        }

        public override object PersistedValueAsObject()
        {
            return this.PersistedValue;
        }

    #endregion

    #region implementation of Attribut.IIncrementable

        /// <summary>
        /// Incrémente l'attribut.
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="step">Incrément.</param>
        /// <returns>True si l'incrément a réussi, false sinon.</returns>
        public bool Increment(object sender, object step)
        {
            return AddStep(sender, step, true);
        }

        /// <summary>
        /// Décrémente l'attribut.
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="step">Décrément positif.</param>
        /// <returns>True si le décrément a réussi, false sinon.</returns>
        public bool Decrement(object sender, object step)
        {
            return AddStep(sender, step, false);
        }

        /// <summary>
        /// Additionne à la valeur de l'attribut d'un pas donné.
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="step">Le pas.</param>
        /// <param name="add">
        /// True si le pas doit être ajouté, false si il doit être soustrait.
        /// </param>
        /// <returns>True si l'opération a réussie, false sinon.</returns>
        private bool AddStep(object sender, object step, bool add)
        {
            bool result = true;
            UInt16 stepValue = 0;
            
            // Conversion du pas en entier non-signé.
            try
            {
                stepValue = Convert.ToUInt16(step);
            }
            catch (System.Exception)
            {
                result = false;
            }
                        
            // Calcule la nouvelle valeur.
            Object newValue = null;

            if (result)
            {
                try
                {
                    if (add)
                    {
                        // C'est une addition, pour éviter le dépassement d'entier
                        // on limite la possibilité d'incrément lors d'un dépassement.
                        newValue = (UInt16)Math.Min(this.internalValue + stepValue, UInt16.MaxValue);
                    }
                    else
                    {
                        // C'est une soustraction, pour éviter le dépassement d'entier
                        // on limite la possibilité de décrément lors d'un dépassement. 
                        newValue = (UInt16)Math.Max(this.internalValue - stepValue, UInt16.MinValue);
                    }
                }
                catch(System.Exception)
                {
                    result = false;
                }
            }
            
            // incrémente / decremente la valeur de l'attribut.
            if (result)
            {
                result = ChangeFrom(sender, newValue);
            }
            
            return result;
        }

    #endregion
    }
}
