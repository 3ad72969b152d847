/*
 * Checks the tick buttons, which write column 0 of the loaded result table. Invert flips each
 * value between 0 and 1, check-all sets every row to 1 and uncheck-all sets every row to 0. With
 * nothing loaded, these buttons leave the grid unbound and log a request to load rows first. Ticks
 * reads column 0 back so each step can be compared.
 */
extern alias app;
using System.Data;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class TickTests
    {
        private static int[] Ticks(Form1 main)
        {
            DataTable table = (DataTable)Get<DataGrid>(main, "resultGrid").DataSource;
            int[] ticks = new int[table.Rows.Count];
            for (int i = 0; i < ticks.Length; i++)
            {
                // The cast needs column 0 to hold boxed ints, as loaded from chk; any other type
                // throws InvalidCastException.
                ticks[i] = (int)table.Rows[i][0];
            }
            return ticks;
        }

        [Fact]
        public void AllNoneAndInvertTickTheLoadedRows()
        {
            Form1 main = NewProgram(
                "insert into copyitem (chk,itemid,title,usernick,groupname) values (0,'a','碎花裙','s1','女装')",
                "insert into copyitem (chk,itemid,title,usernick,groupname) values (1,'b','衬衫','s1','女装')");
            TreeView tree = Get<TreeView>(main, "categoryTree");
            tree.SelectedNode = tree.Nodes[0];
            Answering(() => Click(main, "loadButton"));
            // Loading copies each row's chk, so the seeded 0 and 1 come back in insert order.
            Assert.Equal(new[] { 0, 1 }, Ticks(main));

            Answering(() => Click(main, "invertButton"));
            Assert.Equal(new[] { 1, 0 }, Ticks(main));
            Answering(() => Click(main, "checkAllButton"));
            Assert.Equal(new[] { 1, 1 }, Ticks(main));
            Answering(() => Click(main, "uncheckAllButton"));
            Assert.Equal(new[] { 0, 0 }, Ticks(main));
        }

        [Fact]
        public void TickingWithoutLoadedRowsAsksToLoadFirst()
        {
            Form1 main = NewProgram();

            Answering(() => Click(main, "checkAllButton"));

            // DataSource is still null because no load happened before the click.
            Assert.Null(Get<DataGrid>(main, "resultGrid").DataSource);
            Assert.Contains("击货源宝贝先", Log(main));
        }
    }
}
