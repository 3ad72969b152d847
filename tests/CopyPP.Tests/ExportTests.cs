/*
 * Exports a ticked copyitem row after loading it under the root category node. It checks that the
 * export ends at a message box rather than reaching the save dialog.
 */
extern alias app;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class ExportTests
    {
        [Fact]
        public void ExportOfTickedRowsStopsAtItsHiddenPricePattern()
        {
            Form1 main = NewProgram("insert into copyitem (chk,itemid,title,usernick,groupname) values (1,'http://auction1.taobao.com/item/1001.htm','夏季碎花连衣裙','s1','女装')");
            TreeView tree = Get<TreeView>(main, "categoryTree");
            tree.SelectedNode = tree.Nodes[0];
            Answering(() => Click(main, "loadButton"));

            var messages = Answering(() => Click(main, "exportButton"));

            Assert.Contains(messages, m => m.Contains("{payload 15874}"));
            Assert.DoesNotContain(messages, m => m.Contains("Save"));
        }
    }
}
