extern alias app;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class CopyTests
    {
        private const string Item1 = "http://auction1.taobao.com/item/1001.htm";
        private const string Item2 = "http://auction1.taobao.com/item/1002.htm";

        private static Form1 NewCopy(string addresses, params string[] ticked)
        {
            StartWeb();
            Form1 main = NewProgram();
            Get<TextBox>(main, "addressTextBox").Text = addresses;
            foreach (string box in ticked)
            {
                Get<CheckBox>(main, box).Checked = true;
            }
            return main;
        }

        private static string NewSavePath()
        {
            // Each call makes its own temp directory, so the images saved beside out.txt can be
            // counted without those of other runs or tests.
            string dir = Path.Combine(Path.GetTempPath(), "copypp" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, "out.txt");
        }

        private static string[] Lines(string savePath)
        {
            // Empty lines are left out of the count wherever they appear.
            return File.ReadAllLines(savePath, Encoding.Unicode).Where(l => l.Length > 0).ToArray();
        }

        [Fact]
        public void CopyByAddressListWritesOneLinePerItemWithPricesAndImages()
        {
            Form1 main = NewCopy(Item1 + "\r\n" + Item2, "extraPicturesCheck", "propertyImagesCheck", "removeLinksCheck");
            Get<NumericUpDown>(main, "priceAddInput").Value = 10;
            Get<TextBox>(main, "multiplierTextBox").Text = "2";
            string savePath = NewSavePath();

            Answering(() => Click(main, "copyButton"), savePath);

            string[] lines = Lines(savePath);
            // The header plus one line for each of the two items.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("宝贝名称,宝贝页面地址", lines[0]);
            Assert.StartsWith("{payload 26346}夏季碎花连衣裙,50010850,", lines[1]);
            Assert.Contains(",276:80,", lines[1]);
            // With removeLinksCheck ticked, the anchor keeps its text but its href is empty. Each
            // quote is doubled in the file, so the four quotes stand for href="".
            Assert.Contains("<a href=\"\"\"\">进店看看</a>", lines[1]);
            Assert.Contains(".jpg;1;", lines[1]);
            Assert.Contains(".jpg;2;", lines[1]);
            Assert.Contains(".jpg;红色0;", lines[1]);
            Assert.StartsWith("{payload 26346}纯棉条纹衬衫,50010850,", lines[2]);
            Assert.Contains(",139:80,", lines[2]);
            Assert.Contains("2个宝贝导出完毕!", Log(main));

            string[] images = Directory.GetFiles(Path.GetDirectoryName(savePath), "*.jpg", SearchOption.AllDirectories);
            Assert.Equal(5, images.Length);
            byte[] propertyImage = File.ReadAllBytes(Path.Combine(Harness.SitesDir, "img.example", "prop", "red.jpg"));
            Assert.Single(images, f => File.ReadAllBytes(f).SequenceEqual(propertyImage));
        }

        [Fact]
        public void CopyOfANewItemQuotesItsFieldsAndMatchesTheNewItemTemplate()
        {
            Form1 main = NewCopy("http://auction1.taobao.com/item/1004.htm", "propertyImagesCheck");
            string savePath = NewSavePath();

            Answering(() => Click(main, "copyButton"), savePath);

            string[] lines = Lines(savePath);
            Assert.Equal(2, lines.Length);
            // The title holds a comma, so the whole field is quoted. The second field is 新品 where
            // item 1001 had 50010850.
            Assert.StartsWith("\"{payload 26346}新款,春装\",新品,", lines[1]);
            Assert.Contains(".jpg;蓝色0;", lines[1]);
            byte[] tiny = File.ReadAllBytes(Path.Combine(Harness.SitesDir, "img.example", "prop", "tiny.jpg"));
            string[] images = Directory.GetFiles(Path.GetDirectoryName(savePath), "*.jpg", SearchOption.AllDirectories);
            Assert.DoesNotContain(images, f => File.ReadAllBytes(f).SequenceEqual(tiny));

            // With a template line for 材质 every block is matched, and the one after the skipped
            // 描述 block is read once, by its own name.
            Exec("insert into 新品 (文字,描述,序号,图片) values ('材质','',1,'cz.jpg')");
            // Only the log written after this point is searched, so anything logged by the first
            // run doesn't count.
            int logged = Log(main).Length;
            savePath = NewSavePath();
            Answering(() => Click(main, "copyButton"), savePath);

            Assert.Contains("cz.jpg", File.ReadAllText(savePath, Encoding.Unicode));
            Assert.DoesNotContain("errorth:", Log(main).Substring(logged));
        }

        [Fact]
        public void CopyWithoutDuplicatesSkipsItemsCopiedBefore()
        {
            Form1 main = NewCopy(Item1 + "\r\n" + Item2, "skipCopiedCheck");
            Answering(() => Click(main, "copyButton"), NewSavePath());
            // The first run leaves one d_product row per copied item. The second run, with the
            // same two addresses, then writes only the header.
            Assert.Equal(2, Rows("select source_id from d_product").Count);

            string savePath = NewSavePath();
            Answering(() => Click(main, "copyButton"), savePath);

            Assert.Single(Lines(savePath));
            Assert.Contains("宝贝 " + Item1 + " 已经存在", Log(main));
            Assert.Contains("宝贝 " + Item2 + " 已经存在", Log(main));
        }

        [Fact]
        public void CopyLogsBadAddressesAndPagesWithoutMarkers()
        {
            Form1 main = NewCopy("http://www.example.com/item/1.htm\r\nhttp://auction1.taobao.com/item/1003.htm");
            string savePath = NewSavePath();

            Answering(() => Click(main, "copyButton"), savePath);

            Assert.Single(Lines(savePath));
            Assert.Contains("http://www.example.com/item/1.htm，无效！", Log(main));
            Assert.Contains("抓取出错：http://auction1.taobao.com/item/1003.htm", Log(main));
            Assert.Contains("0个宝贝导出完毕!", Log(main));
        }

        [Fact]
        public void CopyChecksTheMultiplierAndTheAddressesBeforeAskingForAFile()
        {
            Form1 main = NewCopy(Item1);
            Get<TextBox>(main, "multiplierTextBox").Text = "x";
            // A multiplier of x is refused with a message box.
            var messages = Answering(() => Click(main, "copyButton"));
            Assert.Contains(messages, m => m.Contains("加价百分比有误"));

            Get<TextBox>(main, "multiplierTextBox").Text = "1";
            Get<TextBox>(main, "addressTextBox").Text = "http://www.example.com/item/1.htm";
            messages = Answering(() => Click(main, "copyButton"));
            Assert.Contains("您没有输入正确的地址！", Log(main));
            Assert.DoesNotContain(messages, m => m.Contains("Save"));
        }

        [Fact]
        public void StopEndsARunningCopy()
        {
            Form1 main = NewCopy(Item1 + "\r\n" + Item2);
            string savePath = NewSavePath();

            // The tick hook presses Stop on every tick once Item1's start shows in the log, so
            // Item2 must never start.
            Answering(() => Click(main, "copyButton"), savePath, () =>
            {
                if (Log(main).Contains("开始抓取宝贝：" + Item1))
                {
                    Click(main, "stopButton");
                }
            });

            Assert.Contains("数据采集到此结束", Log(main));
            Assert.True(!Log(main).Contains("开始抓取宝贝：" + Item2), Log(main));
        }
    }
}
