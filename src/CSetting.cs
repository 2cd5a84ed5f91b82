/*
 * Builds a labelled setting control for a form. An abstract base holds style and layout constants,
 * the name, and the label and setting positions, with defaults for the value, the enabled state
 * and adding controls. The list variant turns a comma-separated range into a row of radio buttons
 * inside a group box, checks the one matching the default, and reports the checked text as its
 * value. A caller creates the object, passes a form's control collection to AddControl, then reads
 * GetValue.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AdminTool
{
    public abstract class CSettingBox
    {
        public const int SETTING_STYLE_LIST     = 0;
        public const int SETTING_STYLE_STRING   = 1;
        public const int SETTING_STYLE_PATH     = 2;
        public const int SETTING_STYLE_INT      = 3;
        public const int SETTING_STYLE_FLEXNUM  = 4;
        public const int SETTING_STYLE_FLEXLIST = 5;
        public const int SETTING_STYLE_COLOR = 6;

        /// <summary>
        /// Size of the radio array; a range with more than 10 entries throws when the eleventh is
        /// built.
        /// </summary>
        public const int RADIO_COUNT    = 10;
        /// <summary>
        /// Horizontal gap added to the widest radio button to give each option's column width.
        /// </summary>
        public const int CONTROL_RAP    = 40;
        public const int VALUE_WIDTH    = 300;
        public const int VALUE_HEIGHT   = 80;


        public const int BUTTON_WIDTH   = 120;
        public const int BUTTON_HEIGHT  = 40;

        public const int TRACKBAR_WIDTH  = 240;
        public const int TRACKBAR_HEIGHT = 40;

        protected int     m_iStyle;
        protected string m_sName;
        protected Label m_lbName;

        protected int m_iLabelX;
        protected int m_iLabelY;
        protected int m_iSettingX;
        protected int m_iSettingY;

        public CSettingBox()
        {

        }

        public string GetName()
        {
            return m_sName;
        }

        /// <summary>
        /// Subclasses override these; the base returns the setting's name as its value and reports
        /// itself enabled.
        /// </summary>
        public virtual string GetValue()
        {
            return m_sName;
        }

        public virtual bool GetEnabled()
        {
            return true;
        }

        /// <summary>
        /// Adds nothing by default, so a subclass must override it to show anything.
        /// </summary>
        public virtual void AddControl(Control.ControlCollection ctl)
        {

        }
    }
    
    public class CSettingList : CSettingBox
    {
        private int         m_iSelectCount;
        private GroupBox    m_gbSetting;
        private RadioButton[] m_rbSetting;
   
        public CSettingList(
            int iLabelX,    int iLabelY, 
            int iSettingX,  int iSettingY,
            int iStyle,     string sName,
            string sDefault,string sRange
        )
        {
            m_iLabelX = iLabelX;
            m_iLabelY = iLabelY;
            m_iSettingX = iSettingX;
            m_iSettingY = iSettingY;
            m_iStyle = iStyle;
            m_sName = sName;

            m_lbName = new Label();
            m_lbName.Text = sName;
            m_lbName.Name = "label" + m_sName;
            m_lbName.AutoSize = true;
            m_lbName.Location = new Point(m_iLabelX, m_iLabelY);
            m_lbName.Font = new Font(
                "SimHei",
                22F,
                FontStyle.Regular,
                GraphicsUnit.Point,
                ((byte)(134)) );


            // An empty range still yields one option with empty text, because splitting "" gives
            // one empty element.
            string[] stringtemp = sRange.Split(',');
            m_iSelectCount = stringtemp.Length;

            m_gbSetting      = new GroupBox();
            m_rbSetting      = new RadioButton[RADIO_COUNT];

            for (int i = 0; i < m_iSelectCount; i++)
            {
                m_rbSetting[i]             = new RadioButton();
                m_rbSetting[i].Text      = stringtemp[i].Trim();
                m_rbSetting[i].Name      = "RadioButton" + m_sName + i.ToString();
                m_rbSetting[i].AutoSize = true;
                m_rbSetting[i].Font = new Font(
                    "SimHei",
                    22F,
                    FontStyle.Regular,
                    GraphicsUnit.Point,
                    ((byte)(134)));
                m_gbSetting.Controls.Add(m_rbSetting[i]);

                // Compared after trimming, so " B" in the range matches a default of "B".
                if (stringtemp[i].Trim() == sDefault)
                {
                    m_rbSetting[i].Checked = true;
                }
                else
                {
                    m_rbSetting[i].Checked = false;
                }
            }


            // Each option gets a column as wide as the widest option plus CONTROL_RAP; example:
            // widths 60, 80 and 70 give 120, options at x 10, 130 and 250, and a group width of
            // 380.
            int iMaxWidth = 0;
            for (int i = 0; i < m_iSelectCount; i++)
            {
                if (iMaxWidth < m_rbSetting[i].Width)
                {
                    iMaxWidth = m_rbSetting[i].Width;
                }
            }
            iMaxWidth += CONTROL_RAP;
            for (int i = 0; i < m_iSelectCount; i++)
            {
                m_rbSetting[i].Location = new Point(i * iMaxWidth + 10, 15);
            }

            // The box sits 10 pixels up and left of the setting point, so the radio row at offset
            // 10 lands near that point.
            m_gbSetting.Left = m_iSettingX - 10;
            m_gbSetting.Top = m_iSettingY - 10;
            m_gbSetting.Width = iMaxWidth*m_iSelectCount + 20;
            // The height is the last option's height plus 20.
            m_gbSetting.Height = m_rbSetting[m_iSelectCount-1].Height + 20;
        }

        /// <summary>
        /// Returns the trimmed text of the first checked option, or "" when the default matched
        /// none.
        /// </summary>
        public override string GetValue()
        {
            string result = "";

            for (int i = 0; i < m_iSelectCount; i++)
            {
                if (m_rbSetting[i].Checked == true)
                {
                    result = m_rbSetting[i].Text.Trim();
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Reports the group box's Enabled flag; nothing here changes it.
        /// </summary>
        public override bool GetEnabled()
        {
            return m_gbSetting.Enabled;
        }

        /// <summary>
        /// Adds the label and the group box; the radio buttons come along as children of the group.
        /// </summary>
        public override void AddControl(Control.ControlCollection ctl)
        {
            ctl.Add(m_lbName);
            ctl.Add(m_gbSetting);
        }
    }
}
