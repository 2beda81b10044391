using System;
using System.Windows.Forms;

namespace WinFormExtLib
{
    public static class ControlExt
    {
        /// <summary>
        /// Runs the action on the control's UI thread: through Invoke when called from another
        /// thread, directly when no handle exists yet.
        /// </summary>
        public static void InvokeExt(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
