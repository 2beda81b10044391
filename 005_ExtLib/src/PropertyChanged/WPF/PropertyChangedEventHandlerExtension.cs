/*
 * Raises a PropertyChanged handler on the dispatcher thread of a WPF element. On that thread the
 * handler runs at once; from other threads it is queued with Dispatcher.BeginInvoke without
 * waiting. InvokeExt follows the same path but calls the dependency-aware InvokeExt, so dependent
 * property names are notified as well.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace ExtLib.PropertyChanged.WPF
{
    public static class PropertyChangedEventHandlerExtension
    {
        public static void Invoke(this PropertyChangedEventHandler handler
                                            , object sender
                                            , PropertyChangedEventArgs e
                                            , UIElement uiThreadObject)
        {
            // The element's Dispatcher decides the thread, and CheckAccess returns true only on
            // that dispatcher's thread.
            Dispatcher dispatcher = uiThreadObject.Dispatcher;
            if (dispatcher.CheckAccess())
                handler?.Invoke(sender, e);
            else dispatcher?.BeginInvoke(new System.Action(() => { handler?.Invoke(sender, e); }));
        }

        ///<summary>
        ///利用 PropertyChangedEventArgs 來呼叫 PropertyChangedEventHandlerExtension 的 InvokeExt， 而不是 PropertyChangedEventHandler.Invoke方法，
        ///以便於 當 args 為 Null 或 Name 為Empty 時增加連動處理，而該部分則由PropertyChangedEventHandlerExtension 自行之定義方式實作
        ///實作方式是以宣告的方式進行，偶爾一定要實作某幾個屬性變更是會一起更動的狀況下，
        ///</summary>
        public static void InvokeExt(this PropertyChangedEventHandler handler
                                            , object sender
                                            , PropertyChangedEventArgs args
                                            , UIElement uiThreadObject)
        {
            // Same dispatch rule as Invoke, so dependent notifications also reach the UI thread in
            // order through the queue.
            Dispatcher dispatcher = uiThreadObject.Dispatcher;
            if (dispatcher.CheckAccess())
                handler?.InvokeExt(sender, args);
            else dispatcher?.BeginInvoke(new System.Action(() => { handler?.InvokeExt(sender, args); }));

        }
    }
}
