namespace ScopeCommon
{
    /// <summary>
    /// State of a trace slot of the scope. The files name the same states in several ways: the aliases share the value.
    /// </summary>
    public enum TraceType
    {
        /// <summary>Slot not used (no data).</summary>
        Free = 0,
        NotSet = Free,
        None = Free,
        Blank = Free,

        /// <summary>Slot holding a channel's measured trace.</summary>
        Active = 1,
        Measured = Active,
        Channel = Active,

        /// <summary>Slot holding a trace computed automatically.</summary>
        Auto = 2,

        /// <summary>Slot holding a trace imported from a file.</summary>
        Import = 3,

        /// <summary>Slot holding a modulated trace.</summary>
        Modulate = 4,

        /// <summary>Slot holding a measurement (cursor) trace.</summary>
        Measurement = 5
    }
}
