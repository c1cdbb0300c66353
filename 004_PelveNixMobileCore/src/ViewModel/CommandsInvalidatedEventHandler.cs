/*
 * Delegate type for a commands-invalidated event: a sender and plain EventArgs.
 */
using System;

namespace PelveNix.Mobile.Core.ViewModel
{
    public delegate void CommandsInvalidatedEventHandler(object sender, EventArgs e);
}
