namespace ZenteTro.Models
{
    /// <summary>
    /// Key part of a panel command: the number of the panel key.
    /// </summary>
    public class ISPVM_SPI_Taste
    {
        public byte Tastennummer { get; set; }

        public ISPVM_SPI_Taste()
        {
        }

        public ISPVM_SPI_Taste(byte key)
        {
            Tastennummer = key;
        }
    }
}
