/*
 * Entry point: runs FormMain on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace AdminTool
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
