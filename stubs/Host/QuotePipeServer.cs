// Stand-in for the host's data feed: the named-pipe quote server that the plug-in's quote
// client (016 libZENTEDEXQuoteApi.ZENTEDEXQuoteApi) connects to. It takes the client's
// requests "S|exch|comm|Deal" (subscribe, answered "S|exch|comm|S|<last price>|$") and
// "U|exch|comm|Deal" (unsubscribe), and sends each tick handed to SendTick as
// "T|exch|comm|yyyyMMddHHmmss|last|bid|ask|$" to the clients subscribed to that symbol.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Host
{
    public class QuotePipeServer
    {
        class Client
        {
            public NamedPipeServerStream Pipe;
            public HashSet<string> Subscribed = new HashSet<string>();
        }

        private static readonly Regex Request = new Regex(@"([SU])\|([^|]*)\|([^|]*)\|Deal");
        private readonly string _pipeName;
        private readonly List<Client> _clients = new List<Client>();
        private readonly Dictionary<string, double> _lastPrice = new Dictionary<string, double>();
        private readonly object _lock = new object();
        private volatile bool _stop;
        private NamedPipeServerStream _listening;

        public QuotePipeServer(string pipeName)
        {
            _pipeName = pipeName;
        }

        public void Start()
        {
            _stop = false;
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            lock (_lock)
            {
                _stop = true;
                _listening?.Dispose();
                foreach (Client c in _clients)
                    c.Pipe.Dispose();
                _clients.Clear();
            }
        }

        public void SendTick(string exch, string symbol, double price)
        {
            string key = exch + "|" + symbol;
            string p = price.ToString("R", CultureInfo.InvariantCulture);
            string line = string.Format("T|{0}|{1}|{2:yyyyMMddHHmmss}|{3}|{3}|{3}|$", exch, symbol, DateTime.Now, p);
            lock (_lock)
            {
                _lastPrice[key] = price;
                foreach (Client c in _clients.ToArray())
                    if (c.Subscribed.Contains(key))
                        Send(c, line);
            }
        }

        private void Listen()
        {
            while (!_stop)
            {
                NamedPipeServerStream pipe;
                try
                {
                    pipe = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    lock (_lock) _listening = pipe;
                    pipe.WaitForConnection();
                }
                catch (Exception)
                {
                    if (!_stop) Thread.Sleep(100);
                    continue;
                }
                Client c = new Client { Pipe = pipe };
                lock (_lock)
                {
                    if (_stop)
                    {
                        pipe.Dispose();
                        return;
                    }
                    _clients.Add(c);
                }
                new Thread(() => Read(c)) { IsBackground = true }.Start();
            }
        }

        // Requests carry no terminator, so each one is picked out of the text read by its pattern.
        private void Read(Client c)
        {
            byte[] buf = new byte[4096];
            string pending = "";
            try
            {
                int n;
                while ((n = c.Pipe.Read(buf, 0, buf.Length)) > 0)
                {
                    pending += Encoding.Default.GetString(buf, 0, n);
                    int used = 0;
                    foreach (Match m in Request.Matches(pending))
                    {
                        used = m.Index + m.Length;
                        string key = m.Groups[2].Value + "|" + m.Groups[3].Value;
                        lock (_lock)
                        {
                            if (m.Groups[1].Value == "U")
                            {
                                c.Subscribed.Remove(key);
                                continue;
                            }
                            c.Subscribed.Add(key);
                            double last;
                            string price = _lastPrice.TryGetValue(key, out last) ? last.ToString("R", CultureInfo.InvariantCulture) : "";
                            Send(c, "S|" + key + "|S|" + price + "|$");
                        }
                    }
                    pending = pending.Substring(used);
                }
            }
            catch (Exception)
            {
            }
            lock (_lock) _clients.Remove(c);
            c.Pipe.Dispose();
        }

        private void Send(Client c, string line)
        {
            try
            {
                byte[] b = Encoding.Default.GetBytes(line);
                c.Pipe.Write(b, 0, b.Length);
                c.Pipe.Flush();
            }
            catch (IOException)
            {
                _clients.Remove(c);
            }
        }
    }
}
