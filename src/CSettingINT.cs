/*
 * Shows an integer setting as a name label, a track bar bounded by "min,max" from sRange and a
 * label that echoes the bar. The constructor parses and orders the bounds and places the bar at
 * the default. Each bar move writes the new value into the label, and GetValue returns that
 * label's text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AdminTool
{
    public class CSettingINT : CSettingBox
    {
        private TrackBar m_tbSetting;
        private Label m_lbSetting;

        public CSettingINT(int iLabelX, int iLabelY, 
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

            //----- Track Bar ---------------------------------------
            m_tbSetting = new TrackBar();
            m_tbSetting.Name = "TrackBar" + m_sName;
            m_tbSetting.TickStyle = TickStyle.None;
            m_tbSetting.Width = TRACKBAR_WIDTH;
            // Overwritten by the Size assignment further down.
            m_tbSetting.Height = TRACKBAR_HEIGHT;

            int iMin = 0;
            int iMax = 0;
            // sRange must hold a comma. A part that TryParse rejects becomes 0, and a maximum
            // below the minimum is raised to it, so "8,3" yields 8..8.
            string[] sSplit = sRange.Split(new Char[] { ',' });
            int.TryParse(sSplit[0], out iMin);
            int.TryParse(sSplit[1], out iMax);
            if (iMax < iMin)
            {
                iMax = iMin;
            }
            m_tbSetting.Minimum = iMin;
            m_tbSetting.Maximum = iMax;
            int iNum = iMin;
            // A non-numeric default falls back to the minimum; a numeric one outside min..max
            // puts the bar at the nearer end.
            if (!int.TryParse(sDefault, out iNum))
            {
                iNum = iMin;
            }
            m_tbSetting.Value = Math.Min(Math.Max(iNum, iMin), iMax);

            m_tbSetting.Location = new Point(m_iSettingX, m_iSettingY);
            m_tbSetting.Size = new Size(VALUE_WIDTH, VALUE_HEIGHT);
            // Subscribed after Value is set, so the starting position does not overwrite the label
            // text.
            m_tbSetting.ValueChanged += new System.EventHandler(this.trackBar_ValueChanged);

            //----- Label ---------------------------------------
            m_lbSetting = new Label();
            // Shows the default exactly as given, not the clamped bar value; with range 0..10 and
            // default "15", GetValue returns "15" until the bar is moved.
            m_lbSetting.Text = sDefault;
            m_lbSetting.Name = "LabelSetting" + m_sName;
            m_lbSetting.AutoSize = true;
            m_lbSetting.Location = new Point(m_iSettingX + VALUE_WIDTH + CONTROL_RAP, m_iSettingY);
            m_lbSetting.Size = new Size(VALUE_WIDTH, VALUE_HEIGHT);
            m_lbSetting.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        }

        public override string GetValue()
        {
            return m_lbSetting.Text.Trim();
        }
        public override bool GetEnabled() { return m_tbSetting.Enabled; }
        public override void AddControl(Control.ControlCollection ctl)
        {
            ctl.Add(m_lbName);
            ctl.Add(m_tbSetting);
            ctl.Add(m_lbSetting);
        }
        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            // Each bar move replaces the label with the bar's integer value.
            m_lbSetting.Text = m_tbSetting.Value.ToString();
        }
    }
}
