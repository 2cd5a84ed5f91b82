/*
 * Shows a free-text setting as a name label and a text box whose length limit comes from sRange.
 * Clicking the text box starts the on-screen keyboard unless a process named osk already runs, and
 * GetValue returns the trimmed text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace AdminTool
{
    public class CSettingString : CSettingBox
    {
        private TextBox m_tbSetting;

        public CSettingString(int iLabelX, int iLabelY,
            int iSettingX, int iSettingY,
            int iStyle,
            string sName, string sDefault, string sRange)
        {
            m_iLabelX = iLabelX;
            m_iLabelY = iLabelY;
            m_iSettingX = iSettingX;
            m_iSettingY = iSettingY;
            m_iStyle = iStyle;
            m_sName = sName;

            //----- Label ---------------------------------------
            m_lbName = new Label();
            m_lbName.Text = sName;
            m_lbName.Name = "label" + m_sName;
            m_lbName.AutoSize = true;
            m_lbName.Location = new Point(m_iLabelX, m_iLabelY);
            m_lbName.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

            //----- Textbox ---------------------------------------
            m_tbSetting = new TextBox();
            // The default appears as given; MaxLength, set afterwards, limits only what is typed.
            m_tbSetting.Text = sDefault;
            m_tbSetting.Name = "TextBox" + m_sName;
            m_tbSetting.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            int iNum = 256;
            // A non-numeric or negative sRange sets a 256-character limit; "32" sets 32.
            if (!int.TryParse(sRange, out iNum) || iNum < 0)
            {
                iNum = 256;
            }
            m_tbSetting.MaxLength = iNum;
            m_tbSetting.Location = new Point(m_iSettingX, m_iSettingY);
            m_tbSetting.Size = new Size(VALUE_WIDTH, VALUE_HEIGHT);
            // Only a mouse click, not keyboard focus, triggers the keyboard check.
            m_tbSetting.Click += new System.EventHandler(this.textBox_Click);
        }

        public override string GetValue()
        {
            // Trimmed, so leading and trailing spaces the user typed are not returned.
            return m_tbSetting.Text.Trim();
        }
        public override bool GetEnabled() { return m_tbSetting.Enabled; }
        public override void AddControl(Control.ControlCollection ctl)
        {
            ctl.Add(m_lbName);
            ctl.Add(m_tbSetting);
        }
        private void textBox_Click(object sender, EventArgs e)
        {
            //檢查是不是已經有開啟OSK
            bool blRunOSK = false;
            // Scans every running process. A match on "osk" sets the flag, since process names
            // carry no extension, and each Process is disposed once checked.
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
                    // A failed start is caught and ignored, so the click then does nothing more.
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
    }
}
