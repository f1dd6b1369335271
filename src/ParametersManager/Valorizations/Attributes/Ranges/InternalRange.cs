using System;
using System.Collections.Generic;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Range interne d'un paramètre.
    /// Une range interne est constituée d'une plage de valeurs autorisées
    /// et d'une plage de valeurs interdites pour un paramètre.
    /// </summary>
    public sealed class InternalRange
    {
        #region attributes

        private List<IValueRange> allowedValues;
        private List<IValueRange> forbiddenValues;

        #endregion

        #region properties

        /// <summary>
        /// Ensembles de plages de valeurs autorisées.
        /// </summary>
        public List<IValueRange> AllowedValues
        {
            get
            {
                if(allowedValues == null)
                {
                    allowedValues = new List<IValueRange>();
                }
                return allowedValues;
            }
            set
            {
                allowedValues = value;
            }
        }

        /// <summary>
        /// Ensembles de plages de valeurs interdites.
        /// </summary>
        public List<IValueRange> ForbiddenValues
        {
            get
            {
                if(forbiddenValues == null)
                {
                    forbiddenValues = new List<IValueRange>();
                }
                return forbiddenValues;
            }
            set
            {
                forbiddenValues = value;
            }
        }

        #endregion

        #region public methods

        public InternalRange Clone()
        {
            InternalRange ri = new InternalRange();
            if(allowedValues != null)
            {
                ri.allowedValues= new List<IValueRange>(allowedValues);
            }
            if(forbiddenValues != null)
            {
                ri.forbiddenValues = new List<IValueRange>(forbiddenValues);
            }
            return ri;
        }

        #endregion
    }
}
