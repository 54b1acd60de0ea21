/*
 * Checks that Logger writes a message with its context, and that Alerter hands errors and
 * confirmations to the view's commands.
 */
using System;
using System.Collections.Generic;
using Extensions.Entity;
using Logging;
using Microsoft.Practices.Prism.Commands;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace ValneTia.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void loggerWritesTheContextAsJson()
        {
            var target = new MemoryTarget { Layout = "${logger}: ${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            // This replaces NLog's global configuration, so every logger writes into the memory
            // target with its logger name and message.
            NLog.LogManager.Configuration = config;

            var logger = new Logger(typeof(LoggingTests));
            var alerterLogger = new Logger(typeof(Alerter));
            logger.Info("Saved", new { Id = 5 });
            alerterLogger.Warn("No context");

            // The context object is appended as JSON after " - "; without a context only the
            // message is written.
            Assert.Contains("ValneTia.Tests.LoggingTests: Saved - {\"Id\":5}", target.Logs);
            Assert.Contains("Logging.Alerter: No context", target.Logs);
        }

        [Fact]
        public void alerterShowsOneErrorAtATime()
        {
            var shown = new List<string>();
            var alerter = new Alerter { OpenError = new DelegateCommand<string>(shown.Add) };

            alerter.Error("first");
            alerter.Error("second");
            // While an error is open, further errors are dropped, so "second" never shows;
            // clearing IsErrorOpen lets the next one through.
            alerter.IsErrorOpen = false;
            alerter.Error("third");

            Assert.Equal(new[] { "first", "third" }, shown);
        }

        [Fact]
        public void alerterHandsConfirmationsToTheView()
        {
            Dictionary<string, object> received = null;
            bool? answer = null;
            var alerter = new Alerter { OpenConfirm = new DelegateCommand<object>(o => received = o.ToPropertyDictionary()) };

            // confirm passes OpenConfirm an object with Message and Confirmed; the test acts as
            // the view and calls Confirmed with true, which reaches the callback.
            alerter.confirm("Delete?", confirmed => answer = confirmed);
            ((Action<bool>)received["Confirmed"])(true);

            Assert.Equal("Delete?", received["Message"]);
            Assert.True(answer);
        }
    }
}
