/*
 * Dialog that collects a module's name, command and pass, fail and cancel exit codes, then on OK
 * checks the name and writes the module through CAttrXMLOperator.AddNewTest. In MODE_ADD_MODULE it
 * edits the module m_sTag, prefilled from m_xeAttribute, and passes the old tag along; in any
 * other mode it creates a new module. The caller sets the public fields before showing the form,
 * because Load reads them. m_iSetStatus becomes 1 only after a write; Cancel closes through its
 * DialogResult and leaves it at -1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace AdminTool
{
    /// <summary>
    /// Creates a third-party module (m_iMode 0) or edits the module m_sTag
    /// (FormMain.MODE_ADD_MODULE): its name, command and exit codes.
    /// </summary>
    public class FormAddNewModule : Form
    {
        public string m_sXMLFile;
        public string m_sTag;
        public int m_iMode;
        public string[] m_saButtonNameList;
        public IEnumerable<XElement> m_xeAttribute;
        public CAttrXMLOperator m_xml;
        public int m_iSetStatus = -1;

        private TextBox[] m_tbSetting;          // name, Command, PassCode, FailCode, CancelCode
        private Button button_OK;
        private Button button_Cancel;

        /// <summary>
        /// Row labels; index i also names the text box textBox_&lt;label&gt; and picks the AttrItem
        /// whose name fills row i.
        /// </summary>
        private static readonly string[] s_saLabel = { "Name", "Command", "PassCode", "FailCode", "CancelCode" };

        public FormAddNewModule()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.m_tbSetting = new TextBox[s_saLabel.Length];
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();

            Font font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            for (int i = 0; i < s_saLabel.Length; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Font = font;
                label.Location = new Point(20, 20 + i * 60);
                label.Text = s_saLabel[i];
                this.Controls.Add(label);

                m_tbSetting[i] = new TextBox();
                m_tbSetting[i].Font = font;
                m_tbSetting[i].Location = new Point(240, 20 + i * 60);
                m_tbSetting[i].Name = "textBox_" + s_saLabel[i];
                m_tbSetting[i].Size = new Size(CSettingBox.VALUE_WIDTH, 40);
                this.Controls.Add(m_tbSetting[i]);
            }

            this.button_OK.Font = font;
            this.button_OK.Location = new Point(120, 330);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(140, 50);
            this.button_OK.Text = "OK";
            this.button_OK.Click += new EventHandler(this.button_OK_Click);

            this.button_Cancel.Font = font;
            this.button_Cancel.Location = new Point(320, 330);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(140, 50);
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.DialogResult = DialogResult.Cancel;

            this.ClientSize = new Size(580, 400);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddNewModule";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New Module";
            this.Load += new EventHandler(this.FormAddNewModule_Load);
            this.ResumeLayout(false);
        }

        private void FormAddNewModule_Load(object sender, EventArgs e)
        {
            if (m_xml == null)
            {
                m_xml = new CAttrXMLOperator(m_sXMLFile);
            }

            if (m_iMode == FormMain.MODE_ADD_MODULE)
            {
                this.Text = m_sTag;
                m_tbSetting[0].Text = m_sTag;
                foreach (XElement attribute in m_xeAttribute)
                {
                    int i = Array.IndexOf(s_saLabel, (string)attribute.Attribute("name"));
                    // Index 0 is Name, which comes from m_sTag, so only Command (1) through
                    // CancelCode (4) are filled from defaults; an unknown name gives -1 and is
                    // skipped too.
                    if (i > 0)
                    {
                        m_tbSetting[i].Text = (string)attribute.Attribute("default");
                    }
                }
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            string sName = m_tbSetting[0].Text.Trim();
            string sError = null;
            if (sName == "")
            {
                sError = "The name is empty.";
            }
            else
            {
                try
                {
                    XmlConvert.VerifyName(sName);
                    // Keeping the current name while editing is not a duplicate; VerifyName throws
                    // for names XML can't use, such as 1Tool with its leading digit.
                    if (sName != m_sTag && m_saButtonNameList.Contains(sName))
                    {
                        sError = sName + " is already there.";
                    }
                }
                catch (XmlException)
                {
                    sError = sName + " is not a valid name.";
                }
            }
            if (sError != null)
            {
                MessageBox.Show(sError);
                return;
            }

            if (m_iMode == FormMain.MODE_ADD_MODULE)
            {
                m_xml.AddNewTest(m_sTag, sName, m_tbSetting[1].Text, m_tbSetting[2].Text, m_tbSetting[3].Text, m_tbSetting[4].Text);
            }
            else
            {
                m_xml.AddNewTest(sName, m_tbSetting[1].Text, m_tbSetting[2].Text, m_tbSetting[3].Text, m_tbSetting[4].Text);
            }
            m_iSetStatus = 1;
            DialogResult = DialogResult.OK;
        }
    }
}
