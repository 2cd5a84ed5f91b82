/*
 * Shows a file-path setting as a name label, a text box and a Browse button. The constructor first
 * turns the comma-separated extension list into a file-dialog filter, then builds the controls,
 * capping the text box length from sRange. Browse opens a file dialog with that filter and writes
 * the chosen full path into the text box. Clicking the text box starts the on-screen keyboard
 * unless it already runs, and GetValue returns the trimmed text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace AdminTool
{
    public class CSettingPath : CSettingBox
    {
        private TextBox m_tbSetting;
        private Button m_btBrowse;
        /// <summary>
        /// Filter string built by GetPathFormat and used by the Browse dialog.
        /// </summary>
        string m_sFormat;

        public CSettingPath(int iLabelX, int iLabelY,
            int iSettingX, int iSettingY,
            int iStyle,
            string sName, string sDefault, string sRange,
            string sFormat)
        {
            m_iLabelX = iLabelX;
            m_iLabelY = iLabelY;
            m_iSettingX = iSettingX;
            m_iSettingY = iSettingY;
            m_iStyle = iStyle;
            m_sName = sName;

            // Runs first so m_sFormat is set before the Browse button exists.
            GetPathFormat(sFormat);

            //----- Label ---------------------------------------
            m_lbName = new Label();
            m_lbName.Text = sName;
            m_lbName.Name = "label" + m_sName;
            m_lbName.AutoSize = true;
            m_lbName.Location = new Point(m_iLabelX, m_iLabelY);
            m_lbName.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

            //----- Textbox ---------------------------------------
            m_tbSetting = new TextBox();
            m_tbSetting.Text = sDefault;
            m_tbSetting.Name = "TextBox" + m_sName;
            m_tbSetting.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            int iNum = 256;
            // A non-numeric or negative sRange gives a 256-character limit; "100" gives 100.
            if (!int.TryParse(sRange, out iNum) || iNum < 0)
            {
                iNum = 256;
            }
            m_tbSetting.MaxLength = iNum;
            m_tbSetting.Location = new Point(m_iSettingX, m_iSettingY);
            m_tbSetting.Size = new Size(VALUE_WIDTH, VALUE_HEIGHT);

            m_tbSetting.Click += new System.EventHandler(this.textBox_Click);		

            //----- Button ---------------------------------------
            m_btBrowse = new Button();
            m_btBrowse.Text = "Browse";
            m_btBrowse.Name = "Button" + m_sName;
            m_btBrowse.Location = new Point(m_iSettingX + VALUE_WIDTH + CONTROL_RAP, m_iSettingY);
            m_btBrowse.Size = new Size(BUTTON_WIDTH, BUTTON_HEIGHT);
            m_btBrowse.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            m_btBrowse.Click += new System.EventHandler(this.button_Browse_Click);
        }

        public override string GetValue()
        {
            return m_tbSetting.Text.Trim();
        }
        public override bool GetEnabled() { return m_tbSetting.Enabled; }
        public override void AddControl(Control.ControlCollection ctl)
        {
            ctl.Add(m_lbName);
            ctl.Add(m_tbSetting);
            ctl.Add(m_btBrowse);
        }
        private void button_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofdFile = new OpenFileDialog();
            ofdFile.InitialDirectory = Application.StartupPath;
            ofdFile.Filter = m_sFormat;
            // FilterIndex is 1-based, so the first extension in the format list is preselected.
            ofdFile.FilterIndex = 1;
            // Puts the process's current directory back after the dialog closes.
            ofdFile.RestoreDirectory = true;

            // On Cancel the text box keeps its old path.
            if (ofdFile.ShowDialog() == DialogResult.OK)
            {
                m_tbSetting.Text = ofdFile.FileName;
            }
            ofdFile.Dispose();
        }
        private void textBox_Click(object sender, EventArgs e)
        {
            //檢查是不是已經有開啟OSK
            bool blRunOSK = false;
            // Process names carry no extension, hence "osk" here but "osk.exe" when starting; each
            // Process object is disposed after the check.
            Process[] ComputerRunningProcess = Process.GetProcesses();
            foreach (Process SingleProcess in ComputerRunningProcess)
            {
                if (SingleProcess.ProcessName == "osk")
                {
                    blRunOSK = true;
                }
                SingleProcess.Dispose();
            }

            if (!blRunOSK)
            {
                //啟動OSK.EXE
                try
                {
                    // Any failure to start the keyboard is swallowed, so the click then has no
                    // further effect.
                    Process MyProcess = new Process();
                    MyProcess.StartInfo.FileName = "osk.exe";

                    MyProcess.StartInfo.Arguments = "";
                    MyProcess.Start();
                    MyProcess.Dispose();
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Example: "txt,log" gives "files (*.txt)|*.txt|files (*.log)|*.log", and a null or empty
        /// format gives "files (*.*)|*.*". The last character trimmed off is the trailing
        /// separator.
        /// </summary>
        private void GetPathFormat(string sFormat)
        {
            string sStr;

            if (string.IsNullOrEmpty(sFormat))
            {
                sStr = "*";
            }
            else
            {
                sStr = sFormat;
            }

            char[] charSeparators = new char[] { ',' };
            string[] sSplit = sStr.Split(charSeparators);

            sStr = "";
            // Each extension adds a description and pattern pair, each followed by a separator.
            foreach(string s in sSplit)
            {
                sStr += "files (*.";
                sStr += s;
                sStr += ")|*.";
                sStr += s;
                sStr += "|";
            }
            m_sFormat = sStr.Substring(0, sStr.Length - 1);
        }
    }
}
