/*
 * Checks that Logger appends one line per message to a file in a fresh temporary folder and skips
 * a message equal to the one written just before it, so four writes with one repeat give three
 * lines.
 */
using System.IO;
using SharedRalviDor;
using Xunit;

namespace RalviDor.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void LinesAreAppendedAndARepeatIsWrittenOnce()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                var logger = new Logger(Path.Combine(dir, "test.log"));
                logger.Write("first");
                logger.Write("second");
                logger.Write("second");
                logger.Write("third");

                // Reads the single file the folder holds rather than the exact path passed to
                // Logger.
                string[] lines = File.ReadAllLines(Directory.GetFiles(dir)[0]);

                Assert.Equal(3, lines.Length);
                Assert.EndsWith(": first", lines[0]);
                Assert.EndsWith(": second", lines[1]);
                Assert.EndsWith(": third", lines[2]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
