/*
 * Wraps the trading plugin in a windowless Control so its calls can be marshaled to the thread
 * that created it. IsConnected, Connect and Disconnect each call the plugin directly first. If
 * that throws, they repeat the call through Invoke on the owning thread, with the Sync methods as
 * the Invoke targets. Dispose releases the underlying COM object.
 */
using ATPluginInterface;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Core.BaseImplMCTP.AP_Side.TraderAdditionalForm;

namespace Core.BaseImplMCTP
{
    public class PluginControl : System.Windows.Forms.Control, IConnectForAccs
    {
        private delegate void FnSyncConnect(object connectionParams);
        private delegate void FnSyncIsConnected();
        private MTPA_ITradingPlugin Plugin_;
        private bool SyncIsConnectedResult_;

        public PluginControl(MTPA_ITradingPlugin plugin)
        {
            this.Plugin_ = plugin;

            // Creating the handle here binds the control to the constructing thread; Invoke needs
            // a handle and throws without one.
            this.CreateHandle();
        }

        protected override void Dispose(bool disposing)
        {
            MTPA_ITradingPlugin plugin = Plugin_;
            if (plugin != null)
            {
                this.Plugin_ = null;
                if (plugin.GetType().IsCOMObject)
                {
                    // Plugin_ is cleared first, and ReleaseComObject is called only for COM
                    // objects because it rejects managed instances.
                    Marshal.ReleaseComObject(plugin);
                }
            }

            base.Dispose(disposing);
        }

        private void SyncIsConnected()
        {
            SyncIsConnectedResult_ = Plugin_.IsConnected;
        }

        public bool IsConnected
        {
            get
            {
                try
                {
                    return Plugin_.IsConnected;
                }
                catch
                {
                    Invoke(new FnSyncIsConnected(SyncIsConnected));
                    // Invoke waits for SyncIsConnected to finish, so the field already holds the
                    // answer read on the owning thread.
                    return SyncIsConnectedResult_;
                }
            }
        }

        private void SyncConnect(object connectionParams)
        {
            Plugin_.Connect(connectionParams);
        }

        public void Connect()
        {
            object connectionParams = null;
            try
            {
                Plugin_.Connect(connectionParams);
            }
            catch
            {
                Invoke(new FnSyncConnect(SyncConnect), connectionParams);
            }
        }
        private void SyncDisconnect(object n)
        {
            Plugin_.Disconnect();
        }

        public void Disconnect()
        {
            try
            {
                Plugin_.Disconnect();
            }
            catch
            {
                // Reuses the FnSyncConnect delegate because its single object parameter matches
                // SyncDisconnect; the array supplies that one null argument.
                Invoke(new FnSyncConnect(SyncDisconnect), new object[] { null });
            }
        }


    }
}
