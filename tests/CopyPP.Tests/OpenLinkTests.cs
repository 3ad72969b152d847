/*
 * Checks that clicking a title in the result grid passes the row's itemid to Process.Start only
 * when it is a web address. ClickTitle puts a shell script on PATH at a path shaped like the item
 * address and loads one item. It then raises the title text box's protected OnClick through
 * reflection and polls for the file that the script writes.
 */
extern alias app;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class OpenLinkTests
    {
        /// <summary>
        /// Clicks the title of row 0. Mono's Process.Start first runs the address itself as a
        /// program found on PATH, so a script at PATH/http:/host/path writes down what was opened.
        /// </summary>
        private static string ClickTitle(string itemid)
        {
            string bin = Path.Combine(Path.GetTempPath(), "copypp-browser");
            string opened = Path.Combine(bin, "opened.txt");
            // Path.Combine treats "http:" as a plain folder, so the slash-split address resolves
            // to this script once bin is on PATH.
            string browser = Path.Combine(bin, "http:", "auction1.taobao.com", "item", "1001.htm");
            Directory.CreateDirectory(Path.GetDirectoryName(browser));
            // Clears the previous run's record so a stale file cannot end the poll below;
            // File.Delete does not throw when the file is absent.
            File.Delete(opened);
            // The script writes $0, the path it was started as, which ends with the opened
            // address.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$0\" > \"" + opened + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
            // Prepending bin makes it searched before the normal PATH entries.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));

            Form1 main = NewProgram("insert into copyitem (itemid,title,usernick,groupname) values ('" + itemid + "','夏季碎花连衣裙','s1','女装')");
            TreeView tree = Get<TreeView>(main, "categoryTree");
            tree.SelectedNode = tree.Nodes[0];
            Answering(() => Click(main, "loadButton"));
            DataGrid grid = Get<DataGrid>(main, "resultGrid");
            // Row 0, column 2 is the title cell whose text box is clicked.
            grid.CurrentCell = new DataGridCell(0, 2);
            TextBox title = ((DataGridTextBoxColumn)grid.TableStyles[0].GridColumnStyles[2]).TextBox;
            // OnClick is protected on Control, so reflection raises Click on the column's text box
            // as a user click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(title, new object[] { EventArgs.Empty });
            // Polls up to 50 times with 100 ms sleeps, about five seconds, because the started
            // process runs on its own; null means nothing was opened.
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
            {
                Thread.Sleep(100);
            }
            return File.Exists(opened) ? File.ReadAllText(opened).Trim() : null;
        }

        [Fact]
        public void ClickingATitleOpensItsItemAddress()
        {
            Assert.EndsWith("/http://auction1.taobao.com/item/1001.htm", ClickTitle("http://auction1.taobao.com/item/1001.htm"));
        }

        [Fact]
        public void ClickingATitleWithoutAWebAddressOpensNothing()
        {
            // A bare id like 1001 is no web address, so the script never runs and the poll times
            // out to null.
            Assert.Null(ClickTitle("1001"));
        }
    }
}
