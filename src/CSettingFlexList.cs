/*
 * Shows a setting picked from a comma-separated list as a row of radio buttons inside a group box.
 * The constructor makes one button per option and checks the one whose trimmed text equals the
 * default. It then spaces the buttons in equal columns and sizes the box around them. GetValue
 * returns the text of the first checked button, and SetEnabled toggles the whole box, which
 * GetEnabled reports.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AdminTool
{
    public class CSettingFlexList : CSettingBox
    {
        //-----  1.0.0.6 -----------------------------------
        private int m_iSelectCount;          // 選項數
        private GroupBox m_gbSetting;
        private RadioButton[] m_rbSetting;

        public CSettingFlexList(int iLabelX, int iLabelY,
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

            //-----  1.0.0.6 -----------------------------------
            string[] sSplit = sRange.Split(new Char[] { ',' });
            // An empty sRange still splits into one empty option, so the count is at least 1.
            m_iSelectCount = sSplit.Length;

            m_gbSetting = new GroupBox();
            // The array has at least RADIO_COUNT slots; only the first m_iSelectCount are filled.
            m_rbSetting = new RadioButton[Math.Max(RADIO_COUNT, m_iSelectCount)];
            for (int i = 0; i < m_iSelectCount; i++)
            {
                m_rbSetting[i] = new RadioButton();
                m_rbSetting[i].Text = sSplit[i].Trim();
                m_rbSetting[i].Name = "RadioButton" + m_sName + i.ToString();
                m_rbSetting[i].AutoSize = true;
                m_rbSetting[i].Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                m_gbSetting.Controls.Add(m_rbSetting[i]);
                // Compares the trimmed option with sDefault, so "a, b" with default "b" selects b.
                if (sSplit[i].Trim() == sDefault)
                {
                    m_rbSetting[i].Checked = true;
                }
                else
                {
                    m_rbSetting[i].Checked = false;
                }
            }

            int iMaxWidth = 0;
            for (int i = 0; i < m_iSelectCount; i++)
            {
                if (iMaxWidth < m_rbSetting[i].Width)
                {
                    iMaxWidth = m_rbSetting[i].Width;
                }
            }
            // Each column is the widest button plus CONTROL_RAP; with three options and column
            // width W the buttons sit at x = 10, W+10 and 2W+10.
            iMaxWidth += CONTROL_RAP;
            for (int i = 0; i < m_iSelectCount; i++)
            {
                m_rbSetting[i].Location = new Point(i * iMaxWidth + 10, 15);
            }

            // The box starts 10 pixels left of and above the setting point, so buttons at (10, 15)
            // inside it land near that point. Its width is all columns plus 20, and its height is
            // the last button's height plus 20.
            m_gbSetting.Left = m_iSettingX - 10;
            m_gbSetting.Top = m_iSettingY - 10;
            m_gbSetting.Width = (iMaxWidth * m_iSelectCount) + 20;
            m_gbSetting.Height = m_rbSetting[m_iSelectCount - 1].Height + 20;
        }

        public override string GetValue()
        {
            // Stays empty when no option matched the default and none has been clicked.
            string sStr = "";
            for (int i = 0; i < m_iSelectCount; i++)
            {
                if (m_rbSetting[i].Checked)
                {
                    sStr = m_rbSetting[i].Text.Trim();
                    break;
                }
            }

            return sStr;
        }
        public override bool GetEnabled() { return m_gbSetting.Enabled; }
        public override void AddControl(Control.ControlCollection ctl)
        {
            ctl.Add(m_lbName);
            ctl.Add(m_gbSetting);
        }

        public void SetEnabled(bool bEnabled)
        {
            m_gbSetting.Enabled = bEnabled;
        }
    }
}
