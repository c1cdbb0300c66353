namespace ZenteTro.Models
{
    /// <summary>
    /// Display part of a panel command: layout, the viewports to clear, and a text at
    /// viewport/line/column with its clear and cursor flags.
    /// </summary>
    public class ISPVM_SPI_Display
    {
        public byte Layoutnummer { get; set; }

        public int[] ViewPortList { get; set; }

        public int Viewport { get; set; }

        public int Line { get; set; }

        public int Column { get; set; }

        public string TextString { get; set; }

        public bool flagClr { get; set; }

        public bool flagCur { get; set; }
    }
}
