/*
 * Gives names to the panel's LED numbers so that code can match a received Lednummer byte against
 * them. The values run from 0 to 28 with no gaps.
 */
namespace ZenteTro.Models
{
    /// <summary>
    /// LED numbers of the panel (ISPVM_SPI_Led.Lednummer). MalfunctionSum (0) and AlarmSum (24)
    /// also drive the station state.
    /// </summary>
    public enum StationLed
    {
        MalfunctionSum = 0,
        LeftNonDevice = 1,
        Operating = 2,
        Alarm = 3,
        Malfunction = 4,
        RevolverRotationFwd = 5,
        Monitoring = 6,
        Network = 7,
        LeftNonDevice2 = 8,
        AlarmDevice0 = 9,
        MalfunctionDevice0 = 10,
        MalfunctionNotificationDevice0 = 11,
        MaintenanceDevice0 = 12,
        MonitoringGeneral3 = 13,
        MonitoringGeneralDevice0 = 14,
        MonitoringGeneralDevice1 = 15,
        MonitoringGeneralDevice2 = 16,
        AlarmGeneral = 17,
        SafedGeneral = 18,
        AlarmDevice1 = 19,
        AlarmDevice2 = 20,
        AlarmDevice3 = 21,
        NumberArea0 = 22,
        NumberDevice0 = 23,
        AlarmSum = 24,
        OverwrittenGeneral = 25,
        OverwrittenGeneral3 = 26,
        ReservAlarm = 27,
        /// <summary>
        /// ReservMalfunction (28) is the highest named number. A Lednummer byte above 28 still
        /// casts to StationLed but matches no name.
        /// </summary>
        ReservMalfunction = 28
    }
}
