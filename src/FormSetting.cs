/*
 * Builds one editor row per AttrItem of section m_sTag, with labels from the CAttribution file of
 * the chosen language, and writes the edited defaults back to m_sXMLFile. m_sbSetting and m_xaItem
 * are indexed alike, so the item at position i in the caller's m_xeAttribute must sit at position
 * i in the section on disk when SaveSetting matches them up. FlexNum editors call SetFlex to
 * enable the FlexList rows that follow them. Active and Inactive both save and differ only in
 * m_iSetStatus, 1 or 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AdminTool
{
    /// <summary>
    /// Edits the AttrItems of one section of the XML file, one row per item, each with the editor
    /// of its type. Active and Inactive write the values back; Cancel writes nothing.
    /// </summary>
    public class FormSetting : Form
    {
        public IEnumerable<XElement> m_xeAttribute;
        public string m_sXMLFile;
        public string m_sTag;
        public CAttrXMLOperator m_xml;
        public string m_sLanguage;
        public int m_iSetStatus = -1;

        /// <summary>
        /// Auto only prefixes the title; Enabled false greys out every editor after loading.
        /// </summary>
        private bool m_bAuto;
        private bool m_bEnabled;
        private XElement[] m_xaItem;
        private CSettingBox[] m_sbSetting;      // null where the item's type has no editor

        private Panel panel_Setting;
        private Button button_Active;
        private Button button_Inactive;
        private Button button_Cancel;

        public FormSetting() : this(false, true)
        {
        }

        public FormSetting(bool bAuto, bool bEnabled)
        {
            m_bAuto = bAuto;
            m_bEnabled = bEnabled;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.panel_Setting = new Panel();
            this.button_Active = new Button();
            this.button_Inactive = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();

            this.panel_Setting.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel_Setting.AutoScroll = true;
            this.panel_Setting.Location = new Point(0, 0);
            this.panel_Setting.Name = "panel_Setting";
            this.panel_Setting.Size = new Size(1000, 540);

            this.button_Active.Location = new Point(300, 560);
            this.button_Active.Name = "button_Active";
            this.button_Active.Click += new EventHandler(this.button_Active_Click);

            this.button_Inactive.Location = new Point(500, 560);
            this.button_Inactive.Name = "button_Inactive";
            this.button_Inactive.Text = "Inactive";
            this.button_Inactive.Click += new EventHandler(this.button_Inactive_Click);

            this.button_Cancel.Location = new Point(700, 560);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.Click += new EventHandler(this.button_Cancel_Click);

            foreach (Button button in new Button[] { button_Active, button_Inactive, button_Cancel })
            {
                button.Anchor = AnchorStyles.Bottom;
                button.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                button.Size = new Size(CSettingBox.VALUE_WIDTH / 2, 60);
                this.Controls.Add(button);
            }

            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.panel_Setting);
            this.Name = "FormSetting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.FormSetting_Load);
            this.ResumeLayout(false);
        }

        private void FormSetting_Load(object sender, EventArgs e)
        {
            // Without a language from the caller, the Common language stored in the same XML file
            // is used.
            if (string.IsNullOrEmpty(m_sLanguage))
            {
                m_sLanguage = new CAttrXMLOperator(m_sXMLFile).GetCommonLanguage();
            }
            CAttribution attribution = new CAttribution(m_sLanguage + ".xml");
            attribution.InitAttribution(m_sTag);

            this.Text = m_bAuto ? "Auto: " + m_sTag : m_sTag;
            button_Active.Text = attribution.GetActive() == "" ? "Active" : attribution.GetActive();

            m_xaItem = m_xeAttribute.ToArray();
            m_sbSetting = new CSettingBox[m_xaItem.Length];
            // iRow counts only items that got an editor, so skipped types leave no gap on screen,
            // while i keeps the item's position in the file.
            int iRow = 0;
            for (int i = 0; i < m_xaItem.Length; i++)
            {
                string sName = (string)m_xaItem[i].Attribute("name");
                string sDefault = (string)m_xaItem[i].Attribute("default");
                string sRange = (string)m_xaItem[i].Attribute("range");

                string sLabel;
                switch (sName)
                {
                    case "Color": sLabel = attribution.GetColor(); break;
                    case "Language": sLabel = attribution.GetLanguage(); break;
                    case "Application": sLabel = attribution.GetApplication(); break;
                    case "Cancel Behavior": sLabel = attribution.GetCancelBehavior(); break;
                    // Outside Common, the label is looked up by the item's position i, counted
                    // over all items, including those that get no editor.
                    default: sLabel = m_sTag == "Common" ? sName : attribution.GetAttribution(i); break;
                }
                if (sLabel == "")
                {
                    sLabel = sName;
                }

                int iLabelX = 20;
                // Row 2 sits at y = 20 + 2 * VALUE_HEIGHT; the editor starts one VALUE_WIDTH to
                // the right of its label.
                int iLabelY = 20 + iRow * CSettingBox.VALUE_HEIGHT;
                int iSettingX = iLabelX + CSettingBox.VALUE_WIDTH;
                switch ((string)m_xaItem[i].Attribute("type"))
                {
                    case "List":
                        m_sbSetting[i] = new CSettingList(iLabelX, iLabelY, iSettingX, iLabelY, CSettingBox.SETTING_STYLE_LIST, sLabel, sDefault, sRange);
                        break;
                    case "String":
                        m_sbSetting[i] = new CSettingString(iLabelX, iLabelY, iSettingX, iLabelY, CSettingBox.SETTING_STYLE_STRING, sLabel, sDefault, sRange);
                        break;
                    case "Path":
                        m_sbSetting[i] = new CSettingPath(iLabelX, iLabelY, iSettingX, iLabelY, CSettingBox.SETTING_STYLE_PATH, sLabel, sDefault, sRange, (string)m_xaItem[i].Attribute("format"));
                        break;
                    case "INT":
                        m_sbSetting[i] = new CSettingINT(iLabelX, iLabelY, iSettingX, iLabelY, CSettingBox.SETTING_STYLE_INT, sLabel, sDefault, sRange);
                        break;
                    case "FlexNum":
                        m_sbSetting[i] = new CSettingFlexNum(iLabelX, iLabelY, iSettingX, iLabelY, CSettingBox.SETTING_STYLE_FLEXNUM, sLabel, sDefault, sRange, new EventHandler(this.SetFlex));
                        break;
                    case "FlexList":
                        m_sbSetting[i] = new CSettingFlexList(iLabelX, iLabelY, iSettingX, iLabelY, CSettingBox.SETTING_STYLE_FLEXLIST, sLabel, sDefault, sRange);
                        break;
                    case "Color":
                        m_sbSetting[i] = new CSettingColor(iLabelX, iLabelY, iSettingX, iLabelY, CSettingBox.SETTING_STYLE_COLOR, sLabel, sDefault, sRange);
                        break;
                    // An unknown or missing type leaves m_sbSetting[i] null and skips both
                    // AddControl and the row count.
                    default:
                        continue;
                }
                m_sbSetting[i].AddControl(panel_Setting.Controls);
                iRow++;
            }

            // Applies the loaded FlexNum values once; afterwards SetFlex runs only through the
            // handler given to each FlexNum editor.
            SetFlex(null, null);
            // Runs after SetFlex, so a read-only form has every control disabled, FlexList rows
            // included.
            if (!m_bEnabled)
            {
                foreach (Control control in panel_Setting.Controls)
                {
                    control.Enabled = false;
                }
            }
        }

        /// <summary>
        /// A FlexNum of value N with max K enables the N*K FlexList rows after it and disables the
        /// rest, as Save exports them.
        /// </summary>
        private void SetFlex(object sender, EventArgs e)
        {
            // Count of FlexList rows still to enable; a later FlexNum resets it, and other rows
            // don't use it up. Example: value 2 and max 3 give 6, so the next six FlexList rows
            // are enabled and the seventh is not. An unparsable value or max leaves 0 and disables
            // them all.
            int iLeft = 0;
            for (int i = 0; i < m_sbSetting.Length; i++)
            {
                if (m_sbSetting[i] is CSettingFlexNum)
                {
                    int iNum, iMax;
                    int.TryParse(m_sbSetting[i].GetValue(), out iNum);
                    int.TryParse((string)m_xaItem[i].Attribute("max"), out iMax);
                    iLeft = iNum * iMax;
                }
                else if (m_sbSetting[i] is CSettingFlexList)
                {
                    ((CSettingFlexList)m_sbSetting[i]).SetEnabled(iLeft-- > 0);
                }
            }
        }

        private void SaveSetting()
        {
            // Reloads the whole file rather than editing m_xeAttribute, so every other section is
            // written back as it is on disk.
            XElement root_node = XElement.Load(m_sXMLFile);
            XElement[] xaItem = root_node.Element(m_sTag).Elements("AttrItem").ToArray();
            for (int i = 0; i < m_sbSetting.Length; i++)
            {
                // Rows with no editor or a disabled editor, such as FlexList rows beyond the
                // FlexNum count, keep their old default.
                if (m_sbSetting[i] != null && m_sbSetting[i].GetEnabled())
                {
                    xaItem[i].SetAttributeValue("default", m_sbSetting[i].GetValue());
                    if (m_sTag == "Common" && (string)xaItem[i].Attribute("name") == "Language")
                    {
                        // A new Common language is kept in m_sLanguage for the caller to read
                        // after the dialog closes.
                        m_sLanguage = m_sbSetting[i].GetValue();
                    }
                }
            }

            var settings = new System.Xml.XmlWriterSettings();
            settings.Encoding = new System.Text.UTF8Encoding(false);
            settings.Indent = true;
            System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(m_sXMLFile, settings);
            root_node.Save(xw);
            xw.Flush();
            xw.Close();
        }

        private void button_Active_Click(object sender, EventArgs e)
        {
            SaveSetting();
            // 1 for Active and 0 for Inactive; both save first, and setting DialogResult closes
            // the modal dialog.
            m_iSetStatus = 1;
            DialogResult = DialogResult.OK;
        }

        private void button_Inactive_Click(object sender, EventArgs e)
        {
            SaveSetting();
            m_iSetStatus = 0;
            DialogResult = DialogResult.OK;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            m_iSetStatus = -1;
            DialogResult = DialogResult.Cancel;
        }
    }
}
