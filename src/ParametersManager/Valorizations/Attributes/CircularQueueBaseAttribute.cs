using System;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Valorizations.Attributes
{
    /// <summary>
    /// Constants of the CircularQueueBaseAttribute
    /// </summary>
    public class CircularQueueBaseAttributeConstants
    {
        #region Constantes relatives au stockage du circular queue dans les ressources.

        /// <summary>
        /// Chaine definissant la partie de la queue sauvegardée dans la mesure où elle a été insérée (pas de modification, juste + devant la valeur).
        /// </summary>
        internal const string _CircularQueueAppendFormatDefault = "+";

        /// <summary>
        /// Chaine de caractere definissant le caractere de fin d'une queue.
        /// </summary>
        internal const string _CircularQueueEndFormatDefault = "}";

        /// <summary>
        /// Chaine de caractere definissant le caractère de séparation entre les différents éléments du circular queue.
        /// </summary>
        internal const string _CircularQueueItemSeparatorDefault = "§";

        /// <summary>
        /// Chaine de caractere definissant le caractere de début de d'une queue.
        /// </summary>
        internal const string _CircularQueueStartFormatDefault = "{";

        /// <summary>
        /// Caractère de début de définition du nombre d'occurences maximum de la queue.
        /// </summary>
        internal const string _CircularQueueAllocationParametersStartDefault = "[";

        /// <summary>
        /// Caractère de fin de définition du nombre d'occurences maximum de la queue.
        /// </summary>
        internal const string _CircularQueueAllocationParametersEndDefault = "]";

        /// <summary>
        /// Caractère de séparation de l'information fixée sur le nombre d'occurences maximum de la queue.
        /// </summary>
        internal const string _CircularQueueAllocationParametersItemsSeparatorDefault = ";";

        #endregion
    }

    /// <summary>
    /// Classe de base pour les attributes de type circular queue.
    /// </summary>
    public abstract class CircularQueueBaseAttribute : Attribute
    {
        #region Constants

        /// <summary>
        /// Return code of Find function when item is not present in queue.
        /// </summary>
        protected const Int32 _ReturnCodeItemNotFound = -1;

        #endregion

        #region Public methods

        /// <summary>Empties the queue by erasing all it's content</summary>
        public abstract void Clear(object sender);

        #endregion Public methods

        #region Constructors & Destructor

        /// <summary>
        /// Type Attribute Constructor
        /// </summary>
        protected CircularQueueBaseAttribute(IDataType type, string myId, bool asConstant, string initialValue)
            : base(type, myId, asConstant, initialValue)
        {
        }

        #endregion
    }
}
