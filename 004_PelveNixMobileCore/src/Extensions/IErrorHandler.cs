/*
 * Contract for a receiver of exceptions, used by FireAndForgetSafeAsync and implemented by
 * ExceptionHandler.
 */
using System;

namespace PelveNix.Mobile.Core.Extensions
{
    public interface IErrorHandler
    {
        void HandleError(Exception ex);
    }
}
