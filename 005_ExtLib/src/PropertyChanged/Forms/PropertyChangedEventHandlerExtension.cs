/*
 * Raises a PropertyChanged handler on the thread that owns a WinForms control. On that thread the
 * handler runs at once; otherwise it is queued with BeginInvoke and the caller does not wait.
 * InvokeExt does the same through the dependency-aware InvokeExt, so dependent property names are
 * raised as well.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ExtLib.PropertyChanged.Forms
{
    public static class PropertyChangedEventHandlerExtension
    {
        public static void Invoke(this PropertyChangedEventHandler handler
                                    , object sender
                                    , PropertyChangedEventArgs e
                                    , Control uiThreadObject)
        {
            // InvokeRequired is false on the owning thread. BeginInvoke returns at once, so the
            // handlers may run after this method has returned.
            if (!uiThreadObject.InvokeRequired)
                handler?.Invoke(sender, e);
            else uiThreadObject?.BeginInvoke(new System.Action(() => { handler?.Invoke(sender, e); }));

        }

        ///<summary>
        ///利用 PropertyChangedEventArgs 來呼叫 PropertyChangedEventHandlerExtension 的 InvokeExt， 而不是 PropertyChangedEventHandler 的 Invoke方法，
        ///以便於 當 args 為 Null 或 Name 為Empty 時增加連動處理，而該部分則由PropertyChangedEventHandlerExtension 自行之定義方式實作
        ///實作方式是以宣告的方式進行，偶爾一定要實作某幾個屬性變更是會一起更動的狀況下，
        ///</summary>
        public static void InvokeExt(this PropertyChangedEventHandler handler,
                                        object sender,
                                        PropertyChangedEventArgs args,
                                        Control uiThreadObject)
        {
            if (!uiThreadObject.InvokeRequired)
                handler?.InvokeExt(sender, args);
            else uiThreadObject?.BeginInvoke(new System.Action(() => { handler?.InvokeExt(sender, args); }));

        }
    }

}
