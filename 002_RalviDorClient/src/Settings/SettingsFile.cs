/*
 * Holds the client's connection settings as a DataSet with one table of three typed columns. The
 * table and row subclasses override the row-creation hooks. So every row the table makes, whether
 * through AddSettingsRow or while ReadXml loads a file, is a SettingsRow. Its properties read and
 * write the columns by name and cast the values to string or int.
 */
using System;
using System.Data;

namespace RalviDorClient.Settings
{
    /// <summary>
    /// Typed data set behind ServiceSettings: one table Settings with the server's name, its port
    /// and the workplace number. The schema is built here, so ReadXml reads back what WriteXml
    /// wrote.
    /// </summary>
    public class SettingsFile : DataSet
    {
        public SettingsFile()
        {
            DataSetName = "SettingsFile";
            Settings = new SettingsDataTable();
            Tables.Add(Settings);
        }

        public SettingsDataTable Settings { get; private set; }

        public class SettingsDataTable : TypedTableBase<SettingsRow>
        {
            public SettingsDataTable()
            {
                TableName = "Settings";
                Columns.Add("ServerName", typeof(string));
                Columns.Add("Port", typeof(int));
                Columns.Add("WorkPlaceNum", typeof(int));
            }

            /// <summary>
            /// Throws IndexOutOfRangeException when the table has no row at that index, for example
            /// index 0 on an empty table before a file is read.
            /// </summary>
            public SettingsRow this[int index]
            {
                get { return (SettingsRow)Rows[index]; }
            }

            public SettingsRow AddSettingsRow(string serverName, int port, int workPlaceNum)
            {
                var row = (SettingsRow)NewRow();
                row.ServerName = serverName;
                row.Port = port;
                row.WorkPlaceNum = workPlaceNum;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder together make NewRow and the loading code create
            /// SettingsRow instances. Without them, the casts in the indexer and in AddSettingsRow
            /// would fail.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(SettingsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SettingsRow(builder);
            }
        }

        public class SettingsRow : DataRow
        {
            internal SettingsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string ServerName
            {
                // A column that holds DBNull, as in a row whose value was never set, makes this
                // cast and the int casts below throw InvalidCastException.
                get { return (string)this["ServerName"]; }
                set { this["ServerName"] = value; }
            }

            public int Port
            {
                get { return (int)this["Port"]; }
                set { this["Port"] = value; }
            }

            public int WorkPlaceNum
            {
                get { return (int)this["WorkPlaceNum"]; }
                set { this["WorkPlaceNum"] = value; }
            }
        }
    }
}
