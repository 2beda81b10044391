using System.Collections.Generic;
using System.Linq;

namespace Core.BaseImplMCTP.OEM
{
    /// <summary>
    /// 授權檢查 (DRMCheck) 的結果. A failure carries only ServerMsg, so HasInfo stays false.
    /// </summary>
    public class OEMLoginInfo
    {
        /// <summary>
        /// True only for a result built from a SUCCESS reply.
        /// </summary>
        public bool HasInfo { get; set; }

        public string BrokerAcct { get; set; } = "";
        public string BrokerPwd { get; set; } = "";
        public string QTName { get; set; } = "";
        public string QTPwd { get; set; } = "";
        public string MCUser { get; set; } = "";
        public string LicenceCode { get; set; } = "";
        public string Strategy { get; set; } = "";
        public string ServerMsg { get; set; } = "";

        /// <summary>
        /// 各組件 (MC/BK/DF) 伺服器要求的版本
        /// </summary>
        public Dictionary<OEMComponent, string> ComponentVersions { get; } = new Dictionary<OEMComponent, string>();

        /// <summary>
        /// 各組件比對本機版本後的更新方式
        /// </summary>
        public Dictionary<OEMComponent, OEMUpdatePolicy> UpdatePolicies { get; } = new Dictionary<OEMComponent, OEMUpdatePolicy>();

        public bool NeedUpdateComponent
        {
            get { return UpdatePolicies.Values.Any(p => p != OEMUpdatePolicy.NoNeed); }
        }

        /// <summary>
        /// 強制更新: an upgrade or downgrade is required, a Suggest policy is not.
        /// </summary>
        public bool NeedUpdateFource
        {
            get { return UpdatePolicies.Values.Any(p => p == OEMUpdatePolicy.Upgrade || p == OEMUpdatePolicy.Downgrade); }
        }
    }
}
