/*
 * A single shared error handler. Handler creates the one instance on first use, under a static
 * lock, and returns it on every later call. Init stores a reporting flag and marks the handler
 * initialized. HandleError writes the exception and its type name to the console.
 */
using System;

namespace PelveNix.Mobile.Core.Extensions
{
    public class ExceptionHandler : IErrorHandler
    {
        private static readonly object _lockObject = new object();

        private bool _initialized;

        private bool _reportToAppCenter;

        private static ExceptionHandler _instance;


        public static ExceptionHandler Handler
        {
            get
            {
                // The lock makes concurrent first calls share one instance instead of each
                // creating its own.
                lock (_lockObject)
                {
                    if (_instance == null)
                    {
                        _instance = new ExceptionHandler();
                    }

                    return _instance;
                }
            }
        }

        /// <summary>
        /// Private, so Handler is the only way to get an instance.
        /// </summary>
        private ExceptionHandler()
        {
        }

        public void Init(bool reportToAppCenter)
        {
            _reportToAppCenter = reportToAppCenter;
            _initialized = true;
        }

        public void HandleError(Exception ex)
        {
            System.Console.WriteLine(ex);
            System.Console.WriteLine(ex.GetType().Name);
            if (!_initialized)
            {
                return;
            }
        }
    }
}
