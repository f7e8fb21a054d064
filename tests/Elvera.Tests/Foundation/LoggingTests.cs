using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Logging;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Elvera.Tests.Foundation
{
    [Collection("NLog configuration")]
    public class LoggingTests
    {
        [Fact]
        public void LoggingManagerLoggersWriteThroughNLogTargets()
        {
            var target = new MemoryTarget { Layout = "${level}|${logger}|${message}|${event-properties:tags}|${event-properties:area}|${exception:format=Message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target, typeof(LoggingTests).FullName);
            LogManager.Configuration = config;
            try
            {
                var logger = LoggingManager.GetLogger<LoggingTests>();
                logger.Warn("Duplicate name: {Name}", "exp-1");
                logger.Warn("With properties", new Dictionary<string, string> { { "area", "editor" } });
                logger.Error(new InvalidOperationException("boom"), "Failed");
                logger.DebugTagged(new[] { LoggerTag.TouchTypist, LoggerTag.Editor }, "Tagged");
                logger.Assert(true, "holds");
                logger.Assert(false, "broken");

                Assert.Equal(new[]
                {
                    "Warn|Elvera.Tests.Foundation.LoggingTests|Duplicate name: \"exp-1\"|||",
                    "Warn|Elvera.Tests.Foundation.LoggingTests|With properties||editor|",
                    "Error|Elvera.Tests.Foundation.LoggingTests|Failed|||boom",
                    "Debug|Elvera.Tests.Foundation.LoggingTests|Tagged|TouchTypist,Editor||",
                    "Error|Elvera.Tests.Foundation.LoggingTests|Assertion failed: broken|||",
                }, target.Logs.ToArray());
            }
            finally
            {
                LogManager.Configuration = null;
            }
        }
    }
}
