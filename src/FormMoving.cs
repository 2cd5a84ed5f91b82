/*
 * Small window that moves one module along the owner's list. Head, Left, Right and Tail raise
 * their event with the index before the move, then update m_index and re-enable buttons for the
 * new position. Delete, Save and Cancel raise their event once and close; closing any other way
 * raises mv_Cancel instead, which the m_bClosedByButton flag arranges. The form writes no file
 * itself, since handlers decide what each event does. m_xml must be set before Load, because the
 * button states and Tail read its test count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AdminTool
{
    /// <summary>
    /// Moves the module at m_index along the main window's buttons, or deletes it. Each move
    /// raises its event with the index as a string in sender; Save, Delete and Cancel close.
    /// </summary>
    public class FormMoving : Form
    {
        public event EventHandler mv_toLeft;
        public event EventHandler mv_toRight;
        public event EventHandler mv_toHead;
        public event EventHandler mv_toTail;
        public event EventHandler mv_Delete;
        public event EventHandler mv_Cancel;
        public event EventHandler mv_Save;

        public string m_sXMLFile;
        public string m_sTag;
        public int m_index;
        public CAttrXMLOperator m_xml;

        private bool m_bClosedByButton = false;
        private Button button_Left;
        private Button button_Right;
        private Button button_Head;
        private Button button_Tail;

        public FormMoving(FormMain frmMain)
        {
            Owner = frmMain;
            InitializeComponent();
        }

        private Button NewButton(string sText, int iLeft, int iTop, EventHandler click)
        {
            Button button = new Button();
            button.Font = new Font("SimHei", 22F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            button.Location = new Point(iLeft, iTop);
            button.Name = "button_" + sText;
            button.Size = new Size(140, 60);
            button.Text = sText;
            button.Click += click;
            this.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.button_Head = NewButton("Head", 20, 20, delegate { MoveTo(mv_toHead, 0); });
            this.button_Left = NewButton("Left", 180, 20, delegate { MoveTo(mv_toLeft, m_index - 1); });
            this.button_Right = NewButton("Right", 340, 20, delegate { MoveTo(mv_toRight, m_index + 1); });
            this.button_Tail = NewButton("Tail", 500, 20, delegate { MoveTo(mv_toTail, m_xml.GetTestCount() - 1); });
            NewButton("Delete", 100, 100, delegate { Finish(mv_Delete); });
            NewButton("Save", 260, 100, delegate { Finish(mv_Save); });
            NewButton("Cancel", 420, 100, delegate { Finish(mv_Cancel); });

            this.ClientSize = new Size(660, 180);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMoving";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.FormMoving_Load);
            this.FormClosed += new FormClosedEventHandler(this.FormMoving_FormClosed);
            this.ResumeLayout(false);
        }

        private void FormMoving_Load(object sender, EventArgs e)
        {
            this.Text = m_sTag;
            SetButtonEnable();
        }

        /// <summary>
        /// No move past either end is offered.
        /// </summary>
        private void SetButtonEnable()
        {
            // With five tests, index 0 disables Head and Left, index 4 disables Right and Tail,
            // and indexes 1 to 3 enable all four.
            bool bHead = (m_index <= 0);
            bool bTail = (m_index >= m_xml.GetTestCount() - 1);
            button_Head.Enabled = !bHead;
            button_Left.Enabled = !bHead;
            button_Right.Enabled = !bTail;
            button_Tail.Enabled = !bTail;
        }

        private void MoveTo(EventHandler mv, int iNewIndex)
        {
            if (mv != null)
            {
                // sender carries the index before the move, so handlers see where the module was,
                // not where it goes.
                mv(m_index.ToString(), EventArgs.Empty);
            }
            m_index = iNewIndex;
            SetButtonEnable();
        }

        private void Finish(EventHandler mv)
        {
            // Set before raising, so the FormClosed that Close triggers does not also send
            // mv_Cancel.
            m_bClosedByButton = true;
            if (mv != null)
            {
                mv(m_index.ToString(), EventArgs.Empty);
            }
            Close();
        }

        /// <summary>
        /// Closing the window without Save, Delete or Cancel is a Cancel.
        /// </summary>
        private void FormMoving_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!m_bClosedByButton && mv_Cancel != null)
            {
                mv_Cancel(m_index.ToString(), EventArgs.Empty);
            }
        }
    }
}
