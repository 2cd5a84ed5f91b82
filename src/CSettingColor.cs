/*
 * Shows one colour setting as a name label, a button painted in that colour and a label with the
 * colour as a decimal number. StringToColor turns the default string into a colour, which is
 * painted on the button. ColorToString then turns the button colour back into the number shown in
 * the label, and GetValue reads that label. Clicking the button opens a colour dialog, and the
 * chosen colour repaints the button and rewrites the label together.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AdminTool
{
    public class CSettingColor : CSettingBox
    {
        private Button m_btSetting;
        private Label m_lbColor;     //顯示RGB顏色轉成的數字

        public CSettingColor(int iLabelX, int iLabelY, 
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

            //----- Button ---------------------------------------
            m_btSetting = new Button();
            m_btSetting.Text = "";
            m_btSetting.Name = "Button" + m_sName;
            // A default that does not parse as an integer paints the button white.
            m_btSetting.BackColor = StringToColor(sDefault);
            m_btSetting.Location = new Point(m_iSettingX, m_iSettingY);
            m_btSetting.Size = new Size(BUTTON_WIDTH, BUTTON_HEIGHT);
            m_btSetting.Click += new System.EventHandler(this.button_Color_Click);

            //----- Label ---------------------------------------
            m_lbColor = new Label();
            // The label is built from the button's colour, not copied from sDefault, so an
            // unparsable default shows as 16777215.
            m_lbColor.Text = ColorToString(m_btSetting.BackColor);
            m_lbColor.Name = "labelColor" + m_sName;
            m_lbColor.AutoSize = true;
            // Sits on the label row, to the right of the button with a CONTROL_RAP gap.
            m_lbColor.Location = new Point(BUTTON_WIDTH + CONTROL_RAP + m_iSettingX, m_iLabelY);
            m_lbColor.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        }

        public override string GetValue()
        {
            return m_lbColor.Text.Trim();
        }
        public override bool GetEnabled() { return m_btSetting.Enabled; }
        public override void AddControl(Control.ControlCollection ctl)
        {
            ctl.Add(m_lbName);
            ctl.Add(m_btSetting);
            ctl.Add(m_lbColor);
        }

        /// <summary>
        /// Example: "16711680" formats as FF0000, giving R 255, G 0, B 0. Any parse failure,
        /// including a null string, lands in the catch and yields white.
        /// </summary>
        private Color StringToColor(string sNum)
        {
            int iR, iG, iB;

            try
            {
                //字串轉成整數後, 再轉成HEX(去掉開頭的0x, 並補足6碼)
                //然後前2碼為R, 中間2碼為G, 最後2碼為B
                int iInt = int.Parse(sNum);
                string sHex = string.Format("{0:X6}", iInt);
                iR = int.Parse(sHex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                iG = int.Parse(sHex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                iB = int.Parse(sHex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                iR = iG = iB = 255;
            }

            return Color.FromArgb(iR, iG, iB);
        }

        /// <summary>
        /// Packs the channels into a six-digit hex string and reads it back as an integer, so (255,
        /// 0, 0) becomes "16711680"; alpha is dropped.
        /// </summary>
        private string ColorToString(Color cColor)
        {
            int iR = cColor.R;
            int iG = cColor.G;
            int iB = cColor.B;

            //R*65536 + G*256 + B
            string sHex = string.Format("{0:X2}{1:X2}{2:X2}", iR, iG, iB);

            return Convert.ToInt32(sHex, 16).ToString();
        }

        private void button_Color_Click(object sender, EventArgs e)
        {
            ColorDialog cdColor = new ColorDialog();

            // On Cancel the button and label keep their old colour, and the dialog is disposed
            // either way.
            if (cdColor.ShowDialog() == DialogResult.OK)
            {
                Color color = cdColor.Color;
                m_btSetting.BackColor = color;
                m_lbColor.Text = ColorToString(color);
            }
            cdColor.Dispose();
        }
    }
}
