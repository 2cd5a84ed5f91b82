// Stand-in for the Common class of the CommonAPI library, which is not to be had here. The tablet's
// screen-rotation device is not here either: SetAutoRotation only keeps the value.
using System;
using System.IO;
using System.Windows.Forms;

namespace CommonAPI
{
    public static class Common
    {
        private static bool s_bAutoRotation = true;

        public static void SetWindowTopMost(Form form)
        {
            form.TopMost = true;
        }

        public static void SetAutoRotation(bool bEnabled)
        {
            s_bAutoRotation = bEnabled;
        }

        /// <summary>
        /// Appends one line: date and time, source, type and message.
        /// </summary>
        public static void WriteLogFile(string sFile, string sSource, string sType, string sMessage)
        {
            File.AppendAllText(sFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + sSource + " " + sType + " " + sMessage + "\r\n");
        }
    }
}
