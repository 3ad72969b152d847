/*
 * Covers startup in trial mode and the registration window. A fresh program shows the main form,
 * keeps the registration form hidden and builds the tree from copyitem as group, seller and title
 * nodes. A wrong code is refused with a message, and the main form stays hidden and unregistered
 * until the trial button shows it.
 */
extern alias app;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class StartTests
    {
        [Fact]
        public void TrialOpensMainWindowWithTreeFromCopyitem()
        {
            Form1 main = NewProgram(
                "insert into copyitem (itemid,title,usernick,groupname) values ('http://auction1.taobao.com/item/1001.htm','碎花裙','s1','女装')",
                "insert into copyitem (itemid,title,usernick,groupname) values ('http://auction1.taobao.com/item/1002.htm','衬衫','s2','女装')",
                "insert into copyitem (itemid,title,usernick,groupname) values ('http://auction1.taobao.com/item/1003.htm','T恤','s3','男装')");

            Assert.True(main.Visible);
            Assert.False(Form1.myreg.Visible);
            TreeView tree = Get<TreeView>(main, "categoryTree");
            // Three rows in two groups give two root nodes; 女装 holds sellers s1 and s2 as
            // children.
            Assert.Equal(2, tree.Nodes.Count);
            Assert.Equal("女装", tree.Nodes[0].Text);
            Assert.Equal(new[] { "s1", "s2" }, new[] { tree.Nodes[0].Nodes[0].Text, tree.Nodes[0].Nodes[1].Text });
            Assert.Equal("碎花裙", tree.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.False(main.IsRegistered());
        }

        [Fact]
        public void WrongRegistrationCodeIsRefusedAndTrialGoesOn()
        {
            NewProgram();
            // The forms are switched by hand so that the trial button's effect on visibility can
            // be observed.
            Form1.mymain.Hide();
            Form1.myreg.Show();
            // The registration form fills its machine code box from GetMachineCode.
            Assert.Equal(frmReg.GetMachineCode(), Get<TextBox>(Form1.myreg, "machineCodeBox").Text);
            // The code has the 32-hex-digit shape of a real code, but this test expects it to be
            // refused.
            Get<TextBox>(Form1.myreg, "regCodeBox").Text = "0123456789ABCDEF0123456789ABCDEF";

            var messages = Answering(() => Click(Form1.myreg, "regButton"));

            Assert.Contains(messages, m => m.Contains("注册码错误"));
            Assert.False(Form1.mymain.IsRegistered());
            Assert.False(Form1.mymain.Visible);
            Click(Form1.myreg, "trialButton");
            Assert.True(Form1.mymain.Visible);
        }
    }
}
