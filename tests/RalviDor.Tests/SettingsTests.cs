/*
 * Checks that ServiceSettings.SaveSettings writes its current values to the file at FullPathFile
 * in the SettingsFile format, by reading that file into a fresh SettingsFile and expecting one row
 * with the saved values. The file's earlier bytes are restored afterwards, or the file is deleted
 * if it did not exist before.
 */
using System.IO;
using RalviDorClient.Settings;
using Xunit;

namespace RalviDor.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsComeBackFromTheFile()
        {
            string path = ServiceSettings.FullPathFile;
            byte[] before = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                ServiceSettings.Current.ServerName = "exam-server";
                ServiceSettings.Current.Port = 5600;
                ServiceSettings.Current.WorkPlaceNum = 3;
                ServiceSettings.Current.SaveSettings();

                var file = new SettingsFile();
                file.ReadXml(path);

                Assert.Single(file.Settings);
                Assert.Equal("exam-server", file.Settings[0].ServerName);
                Assert.Equal(5600, file.Settings[0].Port);
                Assert.Equal(3, file.Settings[0].WorkPlaceNum);
            }
            finally
            {
                if (before == null)
                    File.Delete(path);
                else
                    File.WriteAllBytes(path, before);
            }
        }
    }
}
