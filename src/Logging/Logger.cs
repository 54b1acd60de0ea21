/*
 * Wraps an NLog logger named after a type, skipping each call when its level is disabled and
 * otherwise appending the context object as JSON to the message.
 */
using System.Globalization;
using Logging.Interfaces;
using Newtonsoft.Json;

namespace Logging
{
    using System;

    using global::NLog;

    /// <summary>
    /// Interfaces.ILogger is qualified because the nested using makes the bare ILogger inside this
    /// namespace resolve to NLog's.
    /// </summary>
    public class Logger : Interfaces.ILogger
    {
        // Each instance keeps its own backend logger, so two classes never share a name.
        private ILogger log;

        public Logger(Type logClass)
        {
            // Type.ToString gives the namespace-qualified type name, which becomes the logger
            // name.
            log = LogManager.GetLogger(logClass.ToString());
        }

        public void Error(Exception exception)
        {
            if (log.IsErrorEnabled)
            {
                log.Error(exception);
            }
        }

        public void Error(string message, object context = null)
        {
            // Checking the level first avoids JSON serialization when the message would be
            // discarded; the other levels follow the same pattern.
            if (log.IsErrorEnabled)
            {
                log.Error(this.generateLoggingString(message, context));
            }
        }

        public void Warn(string message, object context = null)
        {
            if (log.IsWarnEnabled)
            {
                log.Warn(this.generateLoggingString(message, context));
            }
        }

        public void Info(string message, object context = null)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(this.generateLoggingString(message, context));
            }
        }

        public void Debug(string message, object context = null)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(this.generateLoggingString(message, context));
            }
        }

        private object generateLoggingString(string message, object context)
        {
            string logMessageToReturn = string.Empty;
            // With no context the message passes through unchanged, and a null message becomes an
            // empty string.
            if (context == null)
            {
                logMessageToReturn = string.Format(CultureInfo.InvariantCulture, "{0}", message);
            }
            else
            {
                // For example, message Saved with context new { Id = 5 } gives Saved - {"Id":5} in
                // compact JSON.
                var contextString = JsonConvert.SerializeObject(context);
                logMessageToReturn = string.Format(
                    CultureInfo.InvariantCulture, 
                    "{0} - {1}",
                    message,
                    contextString);
            }

            return logMessageToReturn;
        }
    }
}
