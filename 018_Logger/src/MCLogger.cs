/*
 * Hands out one shared logger per normalized path and channel pair, which queues timestamped lines
 * from callers and appends them to files on a background thread. WriteLog formats the line, picks
 * the target file and enqueues it under _lock. The write thread polls every 100 ms, drains up to
 * BufferSize entries, groups them by file and appends each group in one pass. It then passes the
 * batch to an event queue guarded by _elock. A second background thread drains that queue and
 * raises OnWritten for each entry, while write exceptions are reported through OnLoggerError.
 */
using Logger.Extensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;

namespace Logger
{
    public enum ELogType
    {
        [System.ComponentModel.Description("訊息")]
        Info,
        [System.ComponentModel.Description("警示")]
        Warn,
        [System.ComponentModel.Description("錯誤")]
        Error
    }

    public delegate void Written(ELogType type, string channel, string path, string o_message, string message);
    public delegate void LoggerError(string errMsg);
    public class MCLogger : IDisposable
    {
        private static readonly object _singolLock = new object();
        /// <summary>
        /// Keys are "{path}\{channel}" after normalization, so inputs that differ only in slash
        /// direction or a trailing separator share one instance.
        /// </summary>
        private static Dictionary<string, MCLogger> _pool = new Dictionary<string, MCLogger>();

        public static MCLogger GetInstance(string channel, string path, int buffer = _DEFAULT_BUFFER_SIZE)
        {
            channel = HandleingChannel(channel);
            path = HandleingPath(path);
            string dicKey = $"{path}\\{channel}";

            MCLogger logger = null;
            if (!_pool.TryGetValue(dicKey, out logger))
            {
                lock (_singolLock)
                {
                    // Re-checks inside the lock so a caller that lost the race reuses the instance
                    // the winner added instead of Add throwing on a duplicate key.
                    if (!_pool.TryGetValue(dicKey, out logger))
                    {
                        logger = new MCLogger(channel, path, buffer);
                        _pool.Add(dicKey, logger);
                    }
                }
            }
            // Applied to existing instances too, so the latest caller's value wins; the setter
            // ignores non-positive values.
            logger.BufferSize = buffer;
            return logger;
        }
        public event Written OnWritten;
        public event LoggerError OnLoggerError;

        #region InnerClass
        /// <summary>
        /// One queued entry carrying the raw message, the formatted line and the file it belongs
        /// to.
        /// </summary>
        private struct LogInfo
        {
            public ELogType Type { get; set; }
            public string Channel { get; set; }
            public string Path { get; set; }
            public string OrigMsg { get; set; }
            public string LogMsg { get; set; }
        }
        #endregion

        #region Property
        public bool IsWorking { get { return IsWriting || IsOnWritten; } }
        /// <summary>
        /// Stays true while a batch is in progress or entries remain queued, so callers can poll
        /// IsWorking to wait for output and events to finish.
        /// </summary>
        public bool IsWriting { get { return _writing || _logQueue.Count > 0; } }
        public bool IsOnWritten { get { return _eventSending || _eventQueue.Count > 0; } }
        public int BufferSize
        {
            get { return _bufferSize; }
            set
            {
                if (value > 0)
                {
                    _bufferSize = value;
                }
            }
        }
        #endregion



        #region Cache
        private string _channel;
        private string _path;
        /// <summary>
        /// Read at enqueue time; when true, each day's entries go to a file with a _yyyyMMdd
        /// suffix.
        /// </summary>
        public bool IncreasingByDate { get; set; } = true;

        private object _lock = new object();
        private object _elock = new object();
        private Queue<LogInfo> _logQueue = new Queue<LogInfo>();
        /// <summary>
        /// Touched only by the write thread, which fills and clears it each pass.
        /// </summary>
        private List<LogInfo> _writtenBuffer = new List<LogInfo>();
        private int _bufferSize = _DEFAULT_BUFFER_SIZE;

        //寫出至Log Thread
        private bool _writing;
        private Thread _writeThread = null;
        private bool _writeGate = true;

        private bool _eventGate = true;
        private Thread _eventThread = null;
        private Queue<LogInfo> _eventQueue = new Queue<LogInfo>();
        private bool _eventSending = false;


        #endregion

        private const int _DEFAULT_BUFFER_SIZE = 500;

        private MCLogger(string channel, string path, int buffer)
        {
            _channel = channel;
            _path = path;
            BufferSize = buffer;

            // Both loops start immediately and run as background threads, so they do not keep the
            // process alive.
            _writeThread = new Thread(Thread_WriteLog);
            _writeThread.IsBackground = true;
            _writeThread.Start();
            _eventThread = new Thread(Thread_SendEvent);
            _eventThread.IsBackground = true;
            _eventThread.Start();
        }
        ~MCLogger()
        {
            Dispose();
        }
        public void Dispose()
        {
            try
            {
                // Clearing the gates lets each loop end at its next check; the threads are not
                // waited for.
                _writeGate = false;
                _writeThread = null;

                _eventGate = false;
                _eventThread = null;
            }
            catch (Exception) { }
        }

        private void Thread_WriteLog()
        {
            while (_writeGate)
            {
                if (_logQueue.Count <= 0)
                {
                    Thread.Sleep(100);
                    continue;
                }
                _writing = true;
                try
                {
                    //自locked queue取出資料
                    lock (_lock)
                    {
                        // Caps one pass at BufferSize entries; with 1200 queued and a size of 500,
                        // three passes write 500, 500 and 200.
                        for (int i = 0; i < BufferSize && _logQueue.Count > 0; i++)
                        {
                            _writtenBuffer.Add(_logQueue.Dequeue());
                        }
                    }



                    //Groping and write log
                    Dictionary<string, List<LogInfo>> logGroup = _writtenBuffer.GroupBy(o => o.Path).ToDictionary(k => k.Key, v => v.ToList());
                    // Grouping by Path opens each file once per batch, and entries enqueued on
                    // either side of midnight land in two different dated files.
                    foreach (var logGroupKV in logGroup)
                    {
                        var path = logGroupKV.Key;
                        StringBuilder pend = new StringBuilder();
                        foreach (var e in logGroupKV.Value)
                        {
                            // Lines end with a bare "\n" regardless of platform.
                            pend.Append(e.LogMsg + "\n");
                        }

                        FileInfo fileInfo = new FileInfo(path);
                        // Creates the folder on first use so a missing log directory does not make
                        // the write fail.
                        if (!fileInfo.Directory.Exists)
                        {
                            fileInfo.Directory.Create();
                        }
                        // Opens in append mode with Encoding.Default and closes the file after
                        // each group.
                        using (StreamWriter sr = new StreamWriter(path, true, Encoding.Default))
                        {
                            sr.Write(pend.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnLoggerError?.Invoke($"Logger寫入錯誤 原因:{ex.Message}|{ex.StackTrace}");
                }
                finally
                {
                    // Runs even after a failed write, so OnWritten still fires for that batch
                    // before the buffer is cleared for the next pass.
                    SendWrittenEvent(_writtenBuffer);
                    _writtenBuffer.Clear();
                    _writing = false;
                }
            }
        }
        private void Thread_SendEvent()
        {
            while (_eventGate)
            {
                if (_eventQueue.Count <= 0)
                {
                    Thread.Sleep(100);
                    continue;
                }
                _eventSending = true;
                try
                {
                    List<LogInfo> writeQueue = null;

                    lock (_elock)
                    {
                        // Snapshots and clears under _elock so the write thread can keep enqueuing
                        // while handlers run outside the lock.
                        writeQueue = _eventQueue.ToList();
                        _eventQueue.Clear();
                    }

                    foreach (var log in writeQueue)
                    {
                        // Handlers run on this background thread, not on the thread that called
                        // WriteLog.
                        OnWritten?.Invoke(log.Type, log.Channel, log.Path, log.OrigMsg, log.LogMsg);
                    }
                }
                finally
                {
                    _eventSending = false;
                }
            }
        }





        #region Log's Method
        public void WriteLog(ELogType type, string message)
        {
            var now = DateTime.Now;
            // The file is chosen from the call time, not the time the background thread writes it.
            var path = GetCurrentPath(type, now);
            // Produces the date as yyyy/MM/dd, a space, TimeOfDay with its fractional seconds, the
            // type's Description in brackets, then the message.
            var logMsg = $"{now.ToString("yyyy/MM/dd")} {now.TimeOfDay}[{type.GetEnumDescription()}]: {message}";

            lock (_lock)
            {
                _logQueue.Enqueue(new LogInfo { Type = type, Channel = _channel, Path = path, OrigMsg = message, LogMsg = logMsg });
            }

        }

        public void Info(string message)
        {
            WriteLog(ELogType.Info, message);
        }
        public void Warn(string message)
        {

            WriteLog(ELogType.Warn, message);
        }
        public void Error(string message)
        {
            WriteLog(ELogType.Error, message);
        }

        #endregion



        private string GetCurrentPath(ELogType type, DateTime dt)
        {
            // With _path "C:\Logs" and channel "App" this yields "C:\Logs\App_yyyyMMdd.log", or
            // "C:\Logs\App.log" when IncreasingByDate is off.
            string path = $"{_path}\\{_channel}";

            if (IncreasingByDate)
            {
                path += $"_{dt.ToString("yyyyMMdd")}";
            }
            path += ".log";

            return path;
        }

        private void SendWrittenEvent(IEnumerable<LogInfo> infos)
        {
            lock (_elock)
            {
                foreach (var log in infos)
                {
                    _eventQueue.Enqueue(log);
                }
            }
        }
        /// <summary>
        /// Null or empty input returns the application base directory unchanged; otherwise slashes
        /// are converted and one trailing separator is stripped, so on Windows "logs/app/" becomes
        /// "logs\app".
        /// </summary>
        private static string HandleingPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
            else
            {
                string normalize = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                if (normalize[normalize.Length - 1] == Path.DirectorySeparatorChar)
                {
                    return normalize.Substring(0, normalize.Length - 1);
                }
                else
                {
                    return normalize;
                }
            }
        }
        /// <summary>
        /// Null or empty channels fall back to "Log", so they all share the same file name and pool
        /// entry for a given path.
        /// </summary>
        private static string HandleingChannel(string channel)
        {
            if (string.IsNullOrEmpty(channel))
            {
                return "Log";
            }
            return channel;
        }
    }
}
