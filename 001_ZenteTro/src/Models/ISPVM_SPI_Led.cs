namespace ZenteTro.Models
{
    /// <summary>
    /// LED part of a panel command; the number is one of <see cref="StationLed"/>.
    /// </summary>
    public class ISPVM_SPI_Led
    {
        public byte Lednummer { get; set; }
    }
}
