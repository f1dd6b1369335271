namespace AladdinProtocolServices.Connect
{
    /// <summary>
    /// Modbus addresses of the drive parameters the connect and disconnect services read and write.
    /// </summary>
    public enum DriverParameter : ushort
    {
        /// <summary>
        /// Written with the reservation id to release the exclusive reservation of the device.
        /// </summary>
        An_Exclusive_Reservation_Id_Release = 20026,

        /// <summary>
        /// 0xFFFF if the device is not reserved or is reserved by another PC, the reservation id if we own it.
        /// </summary>
        An_Exclusive_Reservation_Status_Id_Request = 20028
    }
}
