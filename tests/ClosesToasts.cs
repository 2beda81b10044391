using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit.Sdk;

[assembly: Tests.ClosesToasts]

namespace Tests
{
    /// <summary>
    /// After each test the toasts it left open are closed on their UI thread, so that none is
    /// painted there while a later test shows its own forms: under Mono two threads painting at
    /// once can crash the test process.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ClosesToastsAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            var ui = (Control)typeof(PopupNotification.NotificationManager)
                .GetField("_uiThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ui?.BeginInvoke(new Action(() =>
            {
                foreach (Form toast in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToArray())
                    toast.Close();
            })).AsyncWaitHandle.WaitOne(5000);
        }
    }
}
