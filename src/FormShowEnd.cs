/*
 * Fixed-size, always-on-top notice reading Done, with one OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AdminTool
{
    /// <summary>
    /// Tells the user that Save or Auto has finished; OK closes it.
    /// </summary>
    public class FormShowEnd : Form
    {
        private Label label_End;
        private Button button_OK;

        public FormShowEnd()
        {
            this.label_End = new Label();
            this.button_OK = new Button();
            this.SuspendLayout();

            // The 360-wide label starts at x 20 in the 400-wide client area, leaving 20 on each
            // side, and centers its text.
            this.label_End.Font = new Font("SimHei", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_End.Location = new Point(20, 30);
            this.label_End.Name = "label_End";
            this.label_End.Size = new Size(360, 60);
            this.label_End.Text = "Done";
            this.label_End.TextAlign = ContentAlignment.MiddleCenter;

            this.button_OK.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            // x 130 plus half of the 140 width puts the button's center at 200, the middle of the
            // window.
            this.button_OK.Location = new Point(130, 110);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(140, 50);
            this.button_OK.Text = "OK";
            // With DialogResult set, a click closes a form shown by ShowDialog without a Click
            // handler, and AcceptButton lets Enter do the same.
            this.button_OK.DialogResult = DialogResult.OK;

            this.AcceptButton = this.button_OK;
            this.ClientSize = new Size(400, 180);
            this.Controls.Add(this.label_End);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormShowEnd";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "AdminTool";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
