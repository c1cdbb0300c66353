namespace ZenteTro.Models
{
    /// <summary>
    /// One panel command: Object tells which of the data parts is filled, Command what to do with
    /// it (display command, LED command, or 48/49 for a key pressed/released).
    /// </summary>
    public class MessISPVM_SPIMessage
    {
        public enum ObjectTyp
        {
            Display = 0,
            LED = 1,
            Taste = 2
        }

        public byte Command { get; set; }

        public ObjectTyp Object { get; set; }

        public ISPVM_SPI_Display DataDisplay { get; set; }

        public ISPVM_SPI_Led DataLed { get; set; }

        public ISPVM_SPI_Taste DataTaste { get; set; }
    }
}
