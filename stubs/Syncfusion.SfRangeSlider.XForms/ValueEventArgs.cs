// Stand-in for Syncfusion's range slider event data: the slider's value, which the app's PDF page
// reads in its zoom handler.
using System;

namespace Syncfusion.SfRangeSlider.XForms
{
    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }
}
