/*
 * Event delegate whose data is plain EventArgs, with nothing beyond the sender.
 */
using System;

namespace ZenteTro.ViewModels
{
    public delegate void LoginCompletedEventHandler(object sender, EventArgs e);
}
