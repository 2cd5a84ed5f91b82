/*
 * Splits left clicks into two events: without a DoubleClick handler, Click fires on every left
 * press, but with one, each press opens or joins a timing window counted in 50 ms ticks of a form
 * timer. When the window reaches the system double-click time, exactly one of DoubleClick or Click
 * is raised.
 */
using System;
using System.Windows.Forms;

namespace AdminTool
{
    internal class ButtonEx : Button

    {
        private const int clickCheckInterval = 50;
        private Timer doubleClickTimer = new Timer();
    
        private bool isDoubleClick = false;
        private bool isFirstClick = true;
    
        private int milliseconds = 0;
        private EventArgs clickEvent;
    
        public ButtonEx()
        {
            doubleClickTimer.Interval = clickCheckInterval;
            doubleClickTimer.Tick += new EventHandler(doubleClickTimer_Tick);
        }
    
        /// <summary>
        /// These hide the base events, so handlers attached through a Button-typed reference reach
        /// the base events, not these.
        /// </summary>
        public new event EventHandler Click;
        public new event EventHandler DoubleClick;
    
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Like a plain button, only the left button clicks.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (DoubleClick == null)
            {
                if (Click != null)
                {
                    Click(this, e);
                }
                return;
            }
    
            // The args of the latest press are the ones passed on when the window closes.
            clickEvent = e;
            if (isFirstClick)
            {
                doubleClickTimer.Start();
                isFirstClick = false;
            }
            else
            {
                if (milliseconds < SystemInformation.DoubleClickTime)
                {
                    isDoubleClick = true;
                }
            }
        }
    
        void doubleClickTimer_Tick(object sender, EventArgs e)
        {
            // Example: with a 500 ms double-click time the tenth tick reaches 500 and ends the
            // window, and the reset below readies the next press.
            milliseconds += clickCheckInterval;
    
            if (milliseconds >= SystemInformation.DoubleClickTime)
            {
                doubleClickTimer.Stop();
    
                if (isDoubleClick)
                {
                    DoubleClick(this, clickEvent);
                }
                else if (Click != null)
                {
                    Click(this, clickEvent);
                }
    
                isFirstClick = true;
                isDoubleClick = false;
                milliseconds = 0;
            }
        }
    }
}
