extern alias app;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class CrawlTests
    {
        private const string Group = "http://auction1.taobao.com/group1.htm";

        private static Form1 NewCrawl()
        {
            StartWeb();
            return NewProgram(
                "insert into imports (supplier_iid,supplier_shopid,supplier_shopname,groupname) values ('1001','s1','小店','" + Group + "')",
                "insert into imports (supplier_iid,supplier_shopid,supplier_shopname,groupname) values ('1002','s2','大店','" + Group + "')",
                "insert into imports (supplier_iid,supplier_shopid,supplier_shopname,groupname,rec) values ('1003','s3','老店','" + Group + "',1)");
        }

        /// <summary>
        /// The click returns while the crawl goes on, so the message loop is pumped every 50 ms
        /// until the log shows the end marker or 60 s pass. On time-out the log is returned as it
        /// stands and the asserts fail on it.
        /// </summary>
        private static string CrawlUntilDone(Form1 main, string button)
        {
            Click(main, button);
            Stopwatch watch = Stopwatch.StartNew();
            while (!Log(main).Contains("抓取结束") && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return Log(main);
        }

        [Fact]
        public void StartCrawlsEveryRowOfTheQueryInItsOrder()
        {
            string log = CrawlUntilDone(NewCrawl(), "startButton");

            Assert.Contains("complete:抓取结束。", log);
            Assert.True(log.IndexOf("loading:1001(小店)") < log.IndexOf("loading:1002(大店)"), log);
            Assert.Contains(":1002 - s2 - 大店 - 1次0：新增数：2；宝贝ID重复！！", log);
            Assert.DoesNotContain("loading:1003", log);
        }

        [Fact]
        public void StartFromNewestCrawlsTheRowsNewestFirst()
        {
            Form1 main = NewCrawl();

            string log = CrawlUntilDone(main, "reverseStartButton");

            // The reverse button rewrites the query in commandBox to order by id descending before
            // crawling.
            Assert.EndsWith("order by i.id desc", Get<TextBox>(main, "commandBox").Text);
            Assert.Contains("complete:抓取结束。", log);
            Assert.True(log.IndexOf("loading:1002(大店)") >= 0 && log.IndexOf("loading:1002(大店)") < log.IndexOf("loading:1001(小店)"), log);
        }
    }
}
