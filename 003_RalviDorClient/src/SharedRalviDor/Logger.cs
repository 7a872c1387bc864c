/*
 * Appends time-stamped lines to a log file per Logger instance, and skips a message equal to the
 * one just written.
 */
using System;
using System.Text;
using System.IO;

namespace SharedRalviDor
{
    public class Logger
    {
        public Logger(String FileName)
        {
            // The suffix holds the construction time, and no extension is added.
            this.FileName = FileName + "_" + DateTime.Now.ToString("dd_MM_yyyy__hh_mm_ss");
        }

        public void Write(String msg)
        {
            // Only the immediately preceding message is compared, so A, A, B, A writes A, B, A.
            if (msg != lastMsg)
            {
                lastMsg = msg;
                msg = DateTime.Now.ToString() + ": " + msg + "\r\n";
                FileStream file = new FileStream(FileName, FileMode.OpenOrCreate);
                Byte[] bmsg = new UTF8Encoding(true).GetBytes(msg);

                // Position is 0 right after opening, so this seeks to the end and appends rather
                // than overwriting.
                file.Seek(file.Position, SeekOrigin.End);

                file.Write(bmsg, 0, bmsg.Length);

                file.Close();
            }
        }

        private String FileName;
        private String lastMsg = String.Empty;
    }
}
