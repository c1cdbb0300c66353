using System.Collections.Generic;

namespace ZenteTro.Models
{
    /// <summary>
    /// One batch of panel commands (display lines, LEDs) as the cloud forwards it from the panel.
    /// </summary>
    public class MessISPVM_SPI
    {
        public List<MessISPVM_SPIMessage> SPIMessage { get; set; }
    }
}
