// Stand-in for the end-of-test dialog of the CommonAPI library, which is not to be had here: it
// shows Pass or Fail and closes with OK.
using System.Drawing;
using System.Windows.Forms;

namespace CommonAPI
{
    public class TestOverForm : Form
    {
        private bool m_bChinese;
        private Label m_lbResult = new Label();
        private Button m_btOK = new Button();

        public TestOverForm(string language)
        {
            m_bChinese = (language == "Chinese");
            m_lbResult.Font = new Font("SimHei", 48F);
            m_lbResult.TextAlign = ContentAlignment.MiddleCenter;
            m_lbResult.Dock = DockStyle.Fill;
            m_btOK.Name = "button_OK";
            m_btOK.Text = m_bChinese ? "确定" : "OK";
            m_btOK.Dock = DockStyle.Bottom;
            m_btOK.Height = 60;
            m_btOK.DialogResult = DialogResult.OK;
            Controls.Add(m_lbResult);
            Controls.Add(m_btOK);
            AcceptButton = m_btOK;
            ClientSize = new Size(400, 260);
            StartPosition = FormStartPosition.CenterScreen;
        }

        public void SetResult(bool bPassed)
        {
            if (bPassed)
            {
                m_lbResult.Text = m_bChinese ? "通过" : "Pass";
                m_lbResult.ForeColor = Color.Green;
            }
            else
            {
                m_lbResult.Text = m_bChinese ? "失败" : "Fail";
                m_lbResult.ForeColor = Color.Red;
            }
            Text = m_lbResult.Text;
        }
    }
}
