/*
 * Shows an integer setting as a name label, a track bar bounded by "min,max" from sRange and a
 * label showing the value. Moving the bar rewrites the value label, and the label's TextChanged
 * raises the caller's ehSetFlex handler. GetValue reads the label text, and GetMax exposes the
 * bar's upper limit after it has been adjusted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AdminTool
{
    public class CSettingFlexNum : CSettingBox
    {
        private TrackBar m_tbSetting;
        private Label m_lbSetting;

        public CSettingFlexNum(int iLabelX, int iLabelY,
            int iSettingX, int iSettingY,
            int iStyle,
            string sName, string sDefault, string sRange,
            EventHandler ehSetFlex)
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
            // The Size assignment below replaces this width and height.
            m_tbSetting.Width = TRACKBAR_WIDTH;
            m_tbSetting.Height = TRACKBAR_HEIGHT;

            int iMin = 0;
            int iMax = 0;
            // sRange needs a comma. A part that fails TryParse leaves 0, so "abc,10" gives 0..10,
            // and "10,5" becomes 10..10 below.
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
            // A non-numeric default becomes the minimum; one outside the range, the nearer end.
            if (!int.TryParse(sDefault, out iNum))
            {
                iNum = iMin;
            }
            m_tbSetting.Value = Math.Min(Math.Max(iNum, iMin), iMax);

            m_tbSetting.Location = new Point(m_iSettingX, m_iSettingY);
            m_tbSetting.Size = new Size(VALUE_WIDTH, VALUE_HEIGHT);
            // Hooked after Value is set, so the initial value does not rewrite the label.
            m_tbSetting.ValueChanged += new System.EventHandler(this.trackBar_ValueChanged);

            //----- Label ---------------------------------------
            m_lbSetting = new Label();
            // The label starts with the raw default, so GetValue returns sDefault as given, such
            // as "20" on a 0..10 bar, until the bar moves.
            m_lbSetting.Text = sDefault;
            m_lbSetting.Name = "LabelSetting" + m_sName;
            m_lbSetting.AutoSize = true;
            m_lbSetting.Location = new Point(m_iSettingX + VALUE_WIDTH + CONTROL_RAP, m_iSettingY);
            m_lbSetting.Size = new Size(VALUE_WIDTH, VALUE_HEIGHT);
            m_lbSetting.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

            // Attached last, so the constructor's own Text assignment does not raise ehSetFlex;
            // each later bar move that changes the text does.
            m_lbSetting.TextChanged += ehSetFlex;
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
            // Changing the text here raises ehSetFlex through TextChanged.
            m_lbSetting.Text = m_tbSetting.Value.ToString();
        }

        public int GetMax()
        {
            return m_tbSetting.Maximum;
        }
    }
}
