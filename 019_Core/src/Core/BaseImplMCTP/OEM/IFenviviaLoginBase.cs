using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Core.BaseImplMCTP.OEM
{
    /// <summary>
    /// OEM 登入元件的共同介面, 更新組件的方法在 IFenviviaLoginBaseExtension.
    /// </summary>
    [ComVisible(true)]
    public interface IFenviviaLoginBase
    {
    }

    public static class IFenviviaLoginBaseExtension
    {
        /// <summary>
        /// 更新程式的參數: "下載網頁" 後接每個需更新的組件 組件=更新方式:版本, 例如
        /// "http://…/download.htm" MC=Upgrade:6.0.3.0 DF=Suggest:1.0.9.12
        /// </summary>
        public static string BuildUpdateArgs(this IFenviviaLoginBase login, OEMLoginInfo info, string brokerWeb)
        {
            var comps = info.UpdatePolicies
                            .Where(o => o.Value != OEMUpdatePolicy.NoNeed)
                            .OrderBy(o => o.Key)
                            .Select(o => string.Format("{0}={1}:{2}", o.Key, o.Value, info.ComponentVersions[o.Key]));
            return string.Join(" ", new[] { "\"" + brokerWeb + "\"" }.Concat(comps));
        }

        /// <summary>
        /// 啟動與 MC 同目錄的更新程式; 無法啟動時顯示原因.
        /// </summary>
        public static void OpenUpdateProcess(this IFenviviaLoginBase login, string caption, string exeName, string args)
        {
            try
            {
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName), args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("無法啟動更新程式 {0}: {1}", exeName, ex.Message), caption);
            }
        }
    }
}
