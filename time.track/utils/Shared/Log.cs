using System;
using log4net;

namespace time.track.utils.Shared
{
    /// <summary>
    /// The application's shared log, written through log4net.
    /// </summary>
    public static class Log
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(Log));

        public static void Error(string message, Exception exception)
        {
            _logger.Error(message, exception);
        }
    }
}
