namespace ParametersManager.Valorizations
{
    using System.Collections.Generic;

    /// <summary>
    /// Factorize the methode Add and ContainsKey for dictionaries with key as id of the contained objets
    /// </summary>
    public sealed class ElementDictionary<element> : Dictionary<string, element>
        where element : class, IElement
    {
        /// <summary>
        /// Allow to be called for comparison
        /// </summary>
        public void Add(element item)
        {
            if (item != null && !(this.ContainsKey(item.Id)))
            {
                this.Add(item.Id, item);
            }
        }

        /// <summary>
        /// Allow to be called for comparison
        /// </summary>
        public bool ContainsKey(element item)
        {
            return this.ContainsKey(item.Id);
        }
    }
}
