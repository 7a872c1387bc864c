/*
 * Holds the client's connection settings (server name, port, workplace number) in one row of a
 * shared SettingsFile table, which is stored as XML under the common application-data folder. It
 * also opens a log file named by date. The single instance is built by the static Current
 * initializer: its constructor first reads any saved settings and then prepares logging. The
 * properties read and write the first row, creating it with defaults when the table is empty, and
 * SaveSettings writes the whole table back to the file.
 */
using System;
using System.IO;
using System.Linq;
using SharedRalviDor;

namespace RalviDorClient.Settings
    {
    public class ServiceSettings
        {

        private const string SettingsFileName = "ExamClientSettings.stts";
        private static readonly SettingsFile settingsFile = new SettingsFile();
        private SharedRalviDor.Logger Logger;

        private ServiceSettings()
            {
            // Settings are read before the logger exists, so nothing is logged while reading.
            ReadSettings();


            // Set logging

            string logpath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),//ProgramData
                    "Example Software",
                    "RalviDor",
                    "Network examination. Dangerous cargoes. Client", "Logs");

            // Creating the Logs folder also creates its parent folders, including the one
            // SaveSettings writes to. If creation fails, the log goes to the current directory.
            try
                {
                Directory.CreateDirectory(logpath);
                }
            catch
                {
                // ignored
                logpath = Environment.CurrentDirectory;
                }

            // The file name uses the local date at construction in yyyy-MM-dd form, and it stays
            // the same for the rest of the run.
            Logger = new SharedRalviDor.Logger(Path.Combine(logpath,
                                                           DateTime.Now.ToString("yyyy-MM-dd") + ".log"));

            }


        /// <summary>
        /// Полный путь к файлу настроек
        /// </summary>
        public static string FullPathFile
            {
            get
                {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),//ProgramData
                    "Example Software",
                    "RalviDor",
                    "Network examination. Dangerous cargoes. Client",
                    SettingsFileName);
                }
            }


        /// <summary>
        /// Built once during type initialization, which also runs the file read in the constructor.
        /// </summary>
        public static ServiceSettings Current { get; } = new ServiceSettings();


        private SettingsFile.SettingsRow CurrentRow
            {
            get
                {
                // An empty table gets a row with an empty server name, port 5555 and workplace 0.
                // The row is added in memory and reaches the file only through SaveSettings.
                if (settingsFile.Settings.Count() == 0)
                    {
                    return settingsFile.Settings.AddSettingsRow(@"", 5555, 0);
                    }

                // Only the first row is used; any further rows are read and written but never
                // edited.
                return settingsFile.Settings[0];
                }
            }
       
        public string ServerName
            {
            get { return CurrentRow.ServerName; }
            set { CurrentRow.ServerName = value; }
            }

        public int Port
            {
            get { return CurrentRow.Port; }
            set { CurrentRow.Port = value; }
            }

        public int WorkPlaceNum
            {
            get { return CurrentRow.WorkPlaceNum; }
            set { CurrentRow.WorkPlaceNum = value; }
            }

        public static void LoggerWrite(string msg)
        {
            Current.Logger.Write(msg);
        }
        /// <summary>
        /// Чтение настроек из файла
        /// </summary>
        public void ReadSettings()
            {
            // When no file exists, the table stays empty and CurrentRow supplies the defaults.
            if (File.Exists(FullPathFile))
                {
                settingsFile.ReadXml(FullPathFile);
                }
        }


        /// <summary>
        /// Запись настроек в файл
        /// </summary>
        public void SaveSettings()
            {
            settingsFile.WriteXml(FullPathFile);
            }
        }
    }
