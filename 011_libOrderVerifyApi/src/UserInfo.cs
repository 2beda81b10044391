/*
 * Carries account, password and broker number as timer state and between login and retry attempts.
 */
namespace libOrderVerifyApi
{
    internal class UserInfo
    {
        public UserInfo(string account, string password, string brokerNo)
        {
            Account = account;
            Password = password;
            BrokerNo = brokerNo;
        }

        public string Account { get; set; } = "";
        public string Password { get; set; } = "";
        public string BrokerNo { get; set; } = "";
    }
}
