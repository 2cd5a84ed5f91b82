// Stand-in for the sub-test runner of the CommonAPI library, which is not to be had here: it runs
// one test application and reports its exit on the UI thread.
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CommonAPI
{
    public class SubTestPara
    {
        public string sAppToRun;
        public string sAppPara;
        public Button testButton;
        public Control ui;
        public int index;
        public bool isGUITest;
    }

    public class TestExitEventArgs : EventArgs
    {
        public Process Process;
        public bool testGUI;
        public Button Button;
        public int index;
    }

    public class ResultItem
    {
        public int iResult;
    }

    public class SubTest
    {
        public event EventHandler<TestExitEventArgs> TestExited;

        /// <summary>
        /// Returns whether the application started.
        /// </summary>
        public bool Start(SubTestPara para)
        {
            Process process = new Process();
            process.StartInfo.FileName = para.sAppToRun;
            process.StartInfo.Arguments = para.sAppPara;
            process.EnableRaisingEvents = true;
            process.Exited += delegate
            {
                TestExitEventArgs e = new TestExitEventArgs();
                e.Process = process;
                e.testGUI = para.isGUITest;
                e.Button = para.testButton;
                e.index = para.index;
                para.ui.BeginInvoke(new MethodInvoker(delegate
                {
                    if (TestExited != null)
                    {
                        TestExited(this, e);
                    }
                }));
            };
            return process.Start();
        }
    }
}
