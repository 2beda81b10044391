/*
 * Holds process-wide settings in one lazily created shared instance, which callers obtain through
 * GetInstance and then read or assign its path strings and log flag.
 */
namespace Core
{
    public class GlobalData
    {
        private static GlobalData _entity;
        public string ApplicationRegPath { get; set; } = string.Empty;
        public string LogDefaultPath { get; set; } = string.Empty;
        private GlobalData()
        {

        }
        public static GlobalData GetInstance()
        {
            if (_entity == null)
            {
                lock (_dlobalDataLocker)
                {
                    // Rechecking inside the lock stops two threads that both saw null from each
                    // creating an instance.
                    if (_entity == null)
                    {
                        _entity = new GlobalData();
                    }
                }
            }
            return _entity;
        }
        public bool IsWriteWashLog { get; set; }
        private static object _dlobalDataLocker = new object();
    }
}
