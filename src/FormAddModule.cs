/*
 * Lets the user choose between adding a new module and one from the existing list. The choice is
 * kept in m_iModuleType, and the caller reads it through GetModuleType once the dialog closes with
 * OK. The new-module path first runs FormAddNewModule modally on Complete.xml with a copy of the
 * button names.
 */
using System;
using System.Windows.Forms;

namespace AdminTool
{
    public partial class FormAddModule : Form
    {
        private int m_iModuleType;
        public string[] m_saButtonNameList;                   //第一排的名字
        public const int MODULE_NEW = 1;
        public const int MODULE_OLD = 0;

        public FormAddModule()
        {
            InitializeComponent();
        }

        private void FormAddModule_Load(object sender, EventArgs e)
        {
            TopMost = true;
            // Centres the form on the primary screen; >> 1 halves the gap, so a 1920-wide screen
            // and a 550-wide form give Left 685.
            Left = (Screen.PrimaryScreen.Bounds.Width - Width) >> 1;
            Top = (Screen.PrimaryScreen.Bounds.Height - Height) >> 1;

            // Starts as MODULE_OLD, so closing without a button click also reports an existing
            // module.
            m_iModuleType = MODULE_OLD;
        }

        private void button_NewModule_Click(object sender, EventArgs e)
        {
            m_iModuleType = MODULE_NEW;

            string sSource = "Complete.xml";     //完整功能的設定檔
            FormAddNewModule frmAddNewModule = new FormAddNewModule();
            frmAddNewModule.TopMost = true;
            frmAddNewModule.m_sXMLFile = sSource;
            frmAddNewModule.m_sTag = "";
            frmAddNewModule.m_iMode = 0;

            // The caller must fill m_saButtonNameList with at least TEST_COUNT names before this click.
            frmAddNewModule.m_saButtonNameList = new string[FormMain.TEST_COUNT];
            for (int i = 0; i < FormMain.TEST_COUNT; i++)
            {
                frmAddNewModule.m_saButtonNameList[i] = m_saButtonNameList[i];
            }
            frmAddNewModule.ShowDialog();
            frmAddNewModule.Dispose();

            // OK is returned whatever result the sub-dialog closed with.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button_OldModule_Click(object sender, EventArgs e)
        {
            m_iModuleType = MODULE_OLD;

            DialogResult = DialogResult.OK;
            Close();
        }

        public int GetModuleType()
        {
            return m_iModuleType;
        }

        private void FormAddModule_FormClosed(object sender, FormClosedEventArgs e)
        {
            Close();
        }
    }
}
