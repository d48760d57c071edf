/*
 * Composes the logging service from its own assembly with a configuration exported under
 * appConfig, then checks that entries written with LogMethod None are skipped and that each
 * written line uses the configuration values current when it is written.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Evmeria.Business.Framework.Wpf.Services;
using Xunit;

namespace Evmeria.IM.Tests
{
    public class LoggingServiceTests
    {
        [Fact]
        public void TheExportedLoggerWritesEachEntryWithTheCurrentSettings()
        {
            string logFile = Path.GetTempFileName();
            EvmeriaIMConfiguration config = new EvmeriaIMConfiguration { EnableFileLogging = true, LogFile = logFile, ApplicationCode = "APP1" };
            CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(Evmeria.IM.LoggingService.LoggingService).Assembly));
            container.ComposeExportedValue("appConfig", config);
            ILoggingService logger = container.GetExportedValue<ILoggingService>();

            // LogMethod.Local writes to the file, with the arguments formatted into the message.
            logger.LogError(this, LogMethod.Local, "Failed {0}", "twice");
            logger.LogInfo(this, LogMethod.None, "Not written");
            // Changes to the configuration made after composition show up in the next entry, so
            // the logger reads it on each write.
            config.ApplicationCode = "APP2";
            config.NatCode = "A81001";
            logger.LogInfo(this, "Written to {0}", "the file");

            string[] lines = File.ReadAllLines(logFile);
            Assert.Equal(2, lines.Length);
            // Only each line's tail is checked: tab-separated level, application code, NatCode,
            // source type name and message; Info is written as Information, and an unset NatCode
            // leaves its field empty.
            Assert.EndsWith("\tError\tAPP1\t\tEvmeria.IM.Tests.LoggingServiceTests\tFailed twice", lines[0]);
            Assert.EndsWith("\tInformation\tAPP2\tA81001\tEvmeria.IM.Tests.LoggingServiceTests\tWritten to the file", lines[1]);
            File.Delete(logFile);
        }
    }
}
