namespace ZenteTro.Models
{
    /// <summary>
    /// LED colours and wire LED commands, and the panel areas the LEDs sit in.
    /// </summary>
    public class StationLedModel
    {
        /// <summary>
        /// Reset, On, Flash and FlashReal are the LED command bytes; Default, Green, Orange and Red
        /// the colours shown. Default is the same value as Reset.
        /// </summary>
        public enum States
        {
            Default = 0,
            Reset = 0,
            On = 1,
            Flash = 2,
            FlashReal = 3,
            Green = 4,
            Orange = 5,
            Red = 6
        }

        public enum Areas
        {
            Sum,
            Fire,
            General,
            Alert,
            Number
        }
    }
}
