/*
 * Logging contract with four severity levels, each taking a message plus an optional context
 * object; errors may also be logged as exceptions.
 */
using System;

namespace Logging.Interfaces
{
    public interface ILogger
    {
        void Error(Exception exception);

        void Error(string message, object context = null);

        void Warn(string message, object context = null);

        void Info(string message, object context = null);

        void Debug(string message, object context = null);
    }
}
