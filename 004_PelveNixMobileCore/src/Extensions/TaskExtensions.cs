/*
 * Awaits a task inside an async void method, so callers need not await it. Any exception goes to
 * the optional handler, or is dropped when the handler is null.
 */
using System;
using System.Threading.Tasks;

namespace PelveNix.Mobile.Core.Extensions
{
    public static class TaskExtensions
    {
        public static async void FireAndForgetSafeAsync(this Task task, IErrorHandler handler = null)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                handler?.HandleError(ex);
            }
        }
    }
}
