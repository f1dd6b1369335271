/*
 * Abstract attribute base that keeps the published port identifier passed by a subclass
 * constructor and exposes it read-only through PublishedPortId; ProvidedPort is one such subclass.
 */
using System;

namespace ArchitectureLayer.Architecture.Attributes
{
    public abstract class FunctionalPortAttribute : Attribute
    {
        #region Private attributes

        /// <summary>
        /// Starts empty, but the only constructor overwrites it with the argument as given, null
        /// included.
        /// </summary>
        string portId = string.Empty;

        #endregion Private attributes

        #region Constructors / Destructor

        protected FunctionalPortAttribute(string publishedPortId)
        {
            this.portId = publishedPortId;
        }

        #endregion Constructors / Destructor

        #region Public properties

        /// <summary>
        /// Gets the identifier of the port which is published in the application
        /// </summary>
        public string PublishedPortId
        {
            get
            {
                return portId;
            }
        }

        #endregion Public properties
    }
}
