using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Core.BusinessLogic.Concession;
using EvriVo;
using IniTool;
using Logger;
using Xunit;

namespace Tests
{
    public class SupportTests
    {
        [Fact]
        public void IniReaderReadsSectionsKeysAndDropsRemarks()
        {
            var ini = new IniReader();
            ini.Load(new StringReader("; head remark\n[spider]\n  coding=crawler-java ; remark\n;  key=value\n  miner\n[thread]\npool.size = \"10\"\n"));
            Assert.Equal(new[] { "spider", "thread" }, ini.Content.Select(s => s.Name).ToArray());
            var spider = ini.Content[0];
            Assert.Equal("crawler-java", spider.GetValue("coding"));
            Assert.Equal(new[] { "coding", "miner" }, spider.Items.Select(i => i.Key).ToArray());
            Assert.Equal("10", ini.Content[1].GetValue("pool.size"));
        }

        [Fact]
        public void AesRoundTripsAndWrongKeyFails()
        {
            string cipher = AESCryptography.Encrypt(Encoding.UTF8, "帳號=A123,密碼=x", "key-1", out string err);
            Assert.Equal("", err);
            Assert.NotEqual("帳號=A123,密碼=x", cipher);
            Assert.Equal("帳號=A123,密碼=x", AESCryptography.Decrypt(Encoding.UTF8, cipher, "key-1", out err));
            Assert.NotEqual("帳號=A123,密碼=x", AESCryptography.Decrypt(Encoding.UTF8, cipher, "key-2", out err));
        }

        [Fact]
        public void LoggerWritesItsDailyFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "logtest" + Guid.NewGuid().ToString("N"));
            var log = MCLogger.GetInstance("Chan", dir);
            log.Info("hello log");
            string file = Path.Combine(dir, $"Chan_{DateTime.Now:yyyyMMdd}.log");
            for (int i = 0; i < 50 && !(File.Exists(file) && File.ReadAllText(file).Contains("hello log")); i++) Thread.Sleep(100);
            Assert.Contains("hello log", File.ReadAllText(file));
        }

        [Fact]
        public void ConcessionStepsWalkAcrossTickBands()
        {
            var stock = new ConcessionCalculator(Module.Stock);
            // 2330 is group R1: 0.05 below 50, 0.1 from 50; 49.9 + 5 ticks crosses 50.
            Assert.Equal(50.3, stock.GetConcessionPrice("2330", 49.9, 5), 6);
            Assert.Equal(49.9, stock.GetConcessionPrice("2330", 50.1, 3, false), 6);
            var future = new ConcessionCalculator(Module.Future);
            Assert.Equal(18003, future.GetConcessionPrice("TXF", 18000, 3), 6);
            Assert.Equal(51, future.GetConcessionPrice("TXO", 49.5, 2), 6);
            // Unknown symbols fall back to one point a step.
            Assert.Equal(12, future.GetConcessionPrice("NONE", 10, 2), 6);
        }
    }
}
