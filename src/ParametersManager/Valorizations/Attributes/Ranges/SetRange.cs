using System;
using System.Collections;
using System.Collections.Generic;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    /// <summary>
    /// Plage de valeurs définie par un ensemble fini de valeurs spécifiques.
    /// </summary>
    internal sealed class SetRange : IValueRange,ISetRange
    {
        private class SetRangeValueComparer : Comparer<DictionaryEntry>
        {
            #region IComparer<DictionaryEntry> Members

            public override int Compare(DictionaryEntry x,DictionaryEntry y)
            {
                return ((Int32)x.Value).CompareTo((Int32)y.Value);
            }

            #endregion
        }

        private int rank;
        /// <summary>
        /// Compteur permettant d'ordonner les valeurs dans l'ordre d'insertion
        /// </summary>
        /// <remarks>Les couples values/rank apportent une complexité supplémentaire
        /// mais donne lieu à nombre d'optimisations
        /// </remarks>
        private Hashtable values = new Hashtable();

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public SetRange() : base()
        {
        }

        /// <summary>
        /// Constructeur possédant une liste des valeurs appartenant à la plage.
        /// </summary>
        /// <param name="defaultValues">Liste des valeurs appartenant à la plage.</param>
        public SetRange(params object[] defaultValues) : base()
        {
            foreach (object value in defaultValues)
            {
                values.Add(value,rank++);
            }
        }

        #region IEnumerableRange Members

        /// <summary>
        /// Liste des valeurs appartenant à la plage.
        /// </summary>
        public List<Object> Values
        {
            get
            {
                lock (values)
                {                    
                    List<Object> orderedValues=new List<Object>();
                    ArrayList entries = new ArrayList(values);
                    entries.Sort(new SetRangeValueComparer());
                    foreach (DictionaryEntry entry in entries)
                    {
                        orderedValues.Add(entry.Key);
                    }
                    return orderedValues;
                }
            }
        }

        #endregion

        /// <summary>
        /// Nombre de valeurs appartenant à la plage.
        /// </summary>
        public int Count
        {
            get 
            {
                lock (values)
                {
                    return values.Count;
                }
            }
        }

        /// <summary>
        /// Ajoute une valeur à la range
        /// </summary>
        /// <param name="valueToAdd"></param>
        public void AddValue(object valueToAdd)
        {
            lock (values)
            {
                if (!values.Contains(valueToAdd))
                {
                    values.Add(valueToAdd, rank++);
                }
            }
        }

        /// <summary>
        /// Supprime une valeur de la range
        /// </summary>
        /// <param name="valueToRemove"></param>
        public void RemoveValue(object valueToRemove)
        {
            lock (values)
            {
                if(values.Contains(valueToRemove))
                {
                    values.Remove(valueToRemove);
                }
            }
        }

        #region interface IRange

        /// <summary>
        /// Renvoi un booleen spécifiant si la valeur appartient à la plage.
        /// </summary>
        /// <param name="valueToCheck">Valeur à tester.</param>
        /// <returns>Booleen spécifiant si la valeur appartient à la plage.</returns>
        public bool IsInRange(object valueToCheck)
        {
            lock (values)
            {
                return values.Contains(valueToCheck);
            }
        }
        #endregion
    }
}
