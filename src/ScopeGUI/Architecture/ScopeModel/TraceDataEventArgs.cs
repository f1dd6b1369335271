using System;
using System.Collections.Generic;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ScopeGUI.Services;
using ScopeCommon;

/// <summary>
/// Contains the event descriptions for the trace data updates.
/// </summary>
namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Represents the TraceDataUpdateEventArgs instance
    /// </summary>
    public class TraceDataUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Represents the trace identifier.
        /// </summary>
        private readonly string traceId;

        /// <summary>
        /// Represents the data.
        /// </summary>
        private readonly Dictionary<double, double> data;

        /// <summary>
        /// Initializes a new instance of TraceDataUpdateEventArgs class.
        /// </summary>
        /// <param name="traceId">The trace identifier.</param>
        /// <param name="data">The data.</param>
        public TraceDataUpdateEventArgs(string traceId, Dictionary<double, double> data)
        {
            this.traceId = traceId;
            this.data = data;
        }

        /// <summary>
        /// Gets the trace identifier.
        /// </summary>
        /// <value>The trace identifier.</value>
        public string TraceId
        {
            get
            {
                return traceId;
            }
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public Dictionary<double, double> Data
        {
            get
            {
                return data;
            }
        }
    }

    /// <summary>
    /// Represents the TraceRemovedEventArgs instance
    /// </summary>
    public class TraceRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// Represents the trace identifier.
        /// </summary>
        private readonly string traceId;

        /// <summary>
        /// Initializes a new instance of TraceRemovedEventArgs class.
        /// </summary>
        /// <param name="traceId">The trace identifier.</param>
        public TraceRemovedEventArgs(string traceId)
        {
            this.traceId = traceId;
        }

        /// <summary>
        /// Gets the trace identifier.
        /// </summary>
        /// <value>The trace identifier.</value>
        public string TraceId
        {
            get
            {
                return traceId;
            }
        }
    }
}
