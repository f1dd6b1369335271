namespace AladdinProtocolServices.Connect
{
    /// <summary>
    /// Value of the connection status attribute (MDL#Environment|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value)
    /// set by the connect and disconnect services.
    /// </summary>
    public enum ConnectedStatus
    {
        NotConnected = 0,
        Connected = 1,
        Disconnected = 2
    }
}
