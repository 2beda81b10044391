using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Newtonsoft.Json;
using WebUrl;

namespace Core.PELRATOR
{
    /// <summary>
    /// Pushes user, inventory and order messages to the app service. Each message is posted as
    /// JSON to the service address plus "/userinfo", "/inventory" or "/order". The address is the
    /// registry value AppServerUrl under the application's registry path; the service answers with
    /// an ApiReturnCodeEnum value. Callers send only when the setting AppSend is on.
    /// </summary>
    public class AppMsgSender
    {
        public const string URL_VALUE_NAME = "AppServerUrl";
        private const int _TIMEOUT_SECONDS = 5;

        public event AppMsgNoticeEvent MsgNoticeEvent;

        public ApiReturnCodeEnum SendUserInfoMsg(List<AppUserInfo> users)
        {
            return Send("userinfo", users);
        }

        public ApiReturnCodeEnum SendInventMsg(AppInventories inventories)
        {
            return Send("inventory", inventories);
        }

        public ApiReturnCodeEnum SendOrdMsg(AppOrdData order)
        {
            return Send("order", order);
        }

        private string GetServerUrl()
        {
            string regPath = GlobalData.GetInstance().ApplicationRegPath;
            if (string.IsNullOrEmpty(regPath))
                return null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regPath))
            {
                return key?.GetValue(URL_VALUE_NAME)?.ToString();
            }
        }

        private ApiReturnCodeEnum Send(string kind, object msg)
        {
            string url = GetServerUrl();
            if (string.IsNullOrEmpty(url))
            {
                MsgNoticeEvent?.Invoke($"App推播-未設定推播位址({URL_VALUE_NAME}): {kind}");
                return ApiReturnCodeEnum.Error;
            }

            HttpAgent agent = new HttpAgent(url.TrimEnd('/') + "/" + kind, _TIMEOUT_SECONDS);
            agent.SetData(JsonConvert.SerializeObject(msg));
            agent.ExecPost();
            if (!agent.IsResponseSuccess)
            {
                MsgNoticeEvent?.Invoke($"App推播-傳送失敗[{kind}]: Code={agent.ResponseCode}, {agent.ResponseContent}");
                return ApiReturnCodeEnum.Error;
            }
            try
            {
                return JsonConvert.DeserializeObject<ApiReturnCodeEnum>(agent.ResponseContent);
            }
            catch (Exception e)
            {
                MsgNoticeEvent?.Invoke($"App推播-無法解讀回應[{kind}]: {agent.ResponseContent}, {e.Message}");
                return ApiReturnCodeEnum.Error;
            }
        }
    }
}
