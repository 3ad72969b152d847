namespace CopyPP
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.logTab = new System.Windows.Forms.TabPage();
            this.ResultsTab = new System.Windows.Forms.TabPage();
            this.LogBox = new System.Windows.Forms.TextBox();
            this.categoryTree = new System.Windows.Forms.TreeView();
            this.resultGrid = new System.Windows.Forms.DataGrid();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.outputPathTextBox = new System.Windows.Forms.TextBox();
            this.filterTextBox = new System.Windows.Forms.TextBox();
            this.commandBox = new System.Windows.Forms.TextBox();
            this.depthInput = new System.Windows.Forms.NumericUpDown();
            this.pumpTimer = new System.Windows.Forms.Timer(this.components);
            this.alwaysConvertCheck = new System.Windows.Forms.CheckBox();
            this.convertOnMatchCheck = new System.Windows.Forms.CheckBox();
            this.cacheCheckBox = new System.Windows.Forms.CheckBox();
            this.cssCheckBox = new System.Windows.Forms.CheckBox();
            this.enableMarkerCheck = new System.Windows.Forms.CheckBox();
            this.enableBackupCheck = new System.Windows.Forms.CheckBox();
            this.enableCacheCheck = new System.Windows.Forms.CheckBox();
            this.cookiesCheckBox = new System.Windows.Forms.CheckBox();
            this.enableSummaryCheck = new System.Windows.Forms.CheckBox();
            this.enableSellCheck = new System.Windows.Forms.CheckBox();
            this.logCheckBox = new System.Windows.Forms.CheckBox();
            this.copyButton = new System.Windows.Forms.Button();
            this.exportButton = new System.Windows.Forms.Button();
            this.loadButton = new System.Windows.Forms.Button();
            this.reloadNodeButton = new System.Windows.Forms.Button();
            this.reloadButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.startWorkerButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.checkAllButton = new System.Windows.Forms.Button();
            this.uncheckAllButton = new System.Windows.Forms.Button();
            this.invertButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.rebuildButton = new System.Windows.Forms.Button();
            this.deleteCategoryButton = new System.Windows.Forms.Button();
            this.addressLabel = new System.Windows.Forms.Label();
            this.priceAddLabel = new System.Windows.Forms.Label();
            this.multiplierLabel = new System.Windows.Forms.Label();
            this.filterLabel = new System.Windows.Forms.Label();
            this.commandLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthInput)).BeginInit();
            this.mainTabs.SuspendLayout();
            this.logTab.SuspendLayout();
            this.ResultsTab.SuspendLayout();
            this.SuspendLayout();
            //
            // addressLabel
            //
            this.addressLabel.Location = new System.Drawing.Point(8, 8);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(200, 20);
            this.addressLabel.Text = "宝贝地址（每行一个）：";
            //
            // priceAddLabel
            //
            this.priceAddLabel.Location = new System.Drawing.Point(8, 142);
            this.priceAddLabel.Name = "priceAddLabel";
            this.priceAddLabel.Size = new System.Drawing.Size(100, 20);
            this.priceAddLabel.Text = "价格加数：";
            this.priceAddLabel.Click += new System.EventHandler(this.OnSpacerOneClick);
            //
            // multiplierLabel
            //
            this.multiplierLabel.Location = new System.Drawing.Point(170, 142);
            this.multiplierLabel.Name = "multiplierLabel";
            this.multiplierLabel.Size = new System.Drawing.Size(100, 20);
            this.multiplierLabel.Text = "加价百分比：";
            this.multiplierLabel.Click += new System.EventHandler(this.OnSpacerTwoClick);
            //
            // filterLabel
            //
            this.filterLabel.Location = new System.Drawing.Point(8, 172);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new System.Drawing.Size(100, 20);
            this.filterLabel.Text = "排除标题：";
            this.filterLabel.Click += new System.EventHandler(this.OnSpacerThreeClick);
            //
            // commandLabel
            //
            this.commandLabel.Location = new System.Drawing.Point(8, 202);
            this.commandLabel.Name = "commandLabel";
            this.commandLabel.Size = new System.Drawing.Size(100, 20);
            this.commandLabel.Text = "抓取查询：";
            //
            // descriptionTextBox
            //
            this.descriptionTextBox.Location = new System.Drawing.Point(8, 28);
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new System.Drawing.Size(330, 106);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            //
            // depthInput
            //
            this.depthInput.Location = new System.Drawing.Point(90, 140);
            this.depthInput.Name = "depthInput";
            this.depthInput.Size = new System.Drawing.Size(70, 21);
            this.depthInput.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.depthInput.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            //
            // outputPathTextBox
            //
            this.outputPathTextBox.Location = new System.Drawing.Point(270, 140);
            this.outputPathTextBox.Name = "outputPathTextBox";
            this.outputPathTextBox.Size = new System.Drawing.Size(68, 21);
            this.outputPathTextBox.Text = "1";
            //
            // filterTextBox
            //
            this.filterTextBox.Location = new System.Drawing.Point(90, 170);
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.Size = new System.Drawing.Size(248, 21);
            //
            // commandBox
            //
            this.commandBox.Location = new System.Drawing.Point(90, 200);
            this.commandBox.Name = "commandBox";
            this.commandBox.Size = new System.Drawing.Size(248, 21);
            this.commandBox.Text = "select i.id,i.supplier_iid,i.supplier_shopid,i.supplier_shopname,i.groupname from imports i where i.rec=0 order by i.id";
            //
            // alwaysConvertCheck
            //
            this.alwaysConvertCheck.Location = new System.Drawing.Point(8, 230);
            this.alwaysConvertCheck.Name = "alwaysConvertCheck";
            this.alwaysConvertCheck.Size = new System.Drawing.Size(165, 22);
            this.alwaysConvertCheck.Text = "描述图片全部下载";
            this.alwaysConvertCheck.CheckedChanged += new System.EventHandler(this.SyncHeaderFlag);
            //
            // convertOnMatchCheck
            //
            this.convertOnMatchCheck.Location = new System.Drawing.Point(178, 230);
            this.convertOnMatchCheck.Name = "convertOnMatchCheck";
            this.convertOnMatchCheck.Size = new System.Drawing.Size(165, 22);
            this.convertOnMatchCheck.Text = "描述图片匹配时下载";
            this.convertOnMatchCheck.CheckedChanged += new System.EventHandler(this.SyncTagFlag);
            //
            // cacheCheckBox
            //
            this.cacheCheckBox.Location = new System.Drawing.Point(8, 254);
            this.cacheCheckBox.Name = "cacheCheckBox";
            this.cacheCheckBox.Size = new System.Drawing.Size(165, 22);
            this.cacheCheckBox.Text = "图片先重绘";
            this.cacheCheckBox.CheckedChanged += new System.EventHandler(this.SyncClearFlag);
            //
            // cssCheckBox
            //
            this.cssCheckBox.Location = new System.Drawing.Point(178, 254);
            this.cssCheckBox.Name = "cssCheckBox";
            this.cssCheckBox.Size = new System.Drawing.Size(165, 22);
            this.cssCheckBox.Text = "去掉描述图片地址";
            this.cssCheckBox.CheckedChanged += new System.EventHandler(this.SyncNotesFlag);
            //
            // enableMarkerCheck
            //
            this.enableMarkerCheck.Location = new System.Drawing.Point(8, 278);
            this.enableMarkerCheck.Name = "enableMarkerCheck";
            this.enableMarkerCheck.Size = new System.Drawing.Size(165, 22);
            this.enableMarkerCheck.Text = "去掉描述超链接";
            this.enableMarkerCheck.CheckedChanged += new System.EventHandler(this.SyncMarkerFlag);
            //
            // enableBackupCheck
            //
            this.enableBackupCheck.Location = new System.Drawing.Point(178, 278);
            this.enableBackupCheck.Name = "enableBackupCheck";
            this.enableBackupCheck.Size = new System.Drawing.Size(165, 22);
            this.enableBackupCheck.Text = "下载附图";
            this.enableBackupCheck.CheckedChanged += new System.EventHandler(this.SyncBackupFlag);
            //
            // enableCacheCheck
            //
            this.enableCacheCheck.Location = new System.Drawing.Point(8, 302);
            this.enableCacheCheck.Name = "enableCacheCheck";
            this.enableCacheCheck.Size = new System.Drawing.Size(165, 22);
            this.enableCacheCheck.Text = "不重复抓取";
            this.enableCacheCheck.CheckedChanged += new System.EventHandler(this.SyncCacheFlag);
            //
            // cookiesCheckBox
            //
            this.cookiesCheckBox.Location = new System.Drawing.Point(178, 302);
            this.cookiesCheckBox.Name = "cookiesCheckBox";
            this.cookiesCheckBox.Size = new System.Drawing.Size(165, 22);
            this.cookiesCheckBox.Text = "不抓销售属性";
            this.cookiesCheckBox.CheckedChanged += new System.EventHandler(this.SyncIndexFlag);
            //
            // enableSummaryCheck
            //
            this.enableSummaryCheck.Location = new System.Drawing.Point(8, 326);
            this.enableSummaryCheck.Name = "enableSummaryCheck";
            this.enableSummaryCheck.Size = new System.Drawing.Size(165, 22);
            this.enableSummaryCheck.Text = "图片用相对地址";
            this.enableSummaryCheck.CheckedChanged += new System.EventHandler(this.SyncSummaryFlag);
            //
            // enableSellCheck
            //
            this.enableSellCheck.Location = new System.Drawing.Point(178, 326);
            this.enableSellCheck.Name = "enableSellCheck";
            this.enableSellCheck.Size = new System.Drawing.Size(165, 22);
            this.enableSellCheck.Text = "下载属性图片";
            this.enableSellCheck.CheckedChanged += new System.EventHandler(this.SyncSellFlag);
            //
            // logCheckBox
            //
            this.logCheckBox.Location = new System.Drawing.Point(8, 350);
            this.logCheckBox.Name = "logCheckBox";
            this.logCheckBox.Size = new System.Drawing.Size(165, 22);
            this.logCheckBox.Text = "EMS快递";
            //
            // copyButton
            //
            this.copyButton.Location = new System.Drawing.Point(8, 380);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(106, 28);
            this.copyButton.Text = "按地址复制";
            this.copyButton.Click += new System.EventHandler(this.OnActionTwoClick);
            //
            // exportButton
            //
            this.exportButton.Location = new System.Drawing.Point(120, 380);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(106, 28);
            this.exportButton.Text = "导出选中宝贝";
            this.exportButton.Click += new System.EventHandler(this.OnActionOneClick);
            //
            // loadButton
            //
            this.loadButton.Location = new System.Drawing.Point(232, 380);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(106, 28);
            this.loadButton.Text = "加载宝贝";
            this.loadButton.Click += new System.EventHandler(this.OnModeOneClick);
            //
            // reloadNodeButton
            //
            this.reloadNodeButton.Location = new System.Drawing.Point(8, 412);
            this.reloadNodeButton.Name = "reloadNodeButton";
            this.reloadNodeButton.Size = new System.Drawing.Size(106, 28);
            this.reloadNodeButton.Text = "删除并重新加载";
            this.reloadNodeButton.Click += new System.EventHandler(this.OnModeTwoClick);
            //
            // reloadButton
            //
            this.reloadButton.Location = new System.Drawing.Point(120, 412);
            this.reloadButton.Name = "reloadButton";
            this.reloadButton.Size = new System.Drawing.Size(106, 28);
            this.reloadButton.Text = "重新加载数据";
            this.reloadButton.Click += new System.EventHandler(this.ReloadData);
            //
            // startButton
            //
            this.startButton.Location = new System.Drawing.Point(232, 412);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(106, 28);
            this.startButton.Text = "开始抓取";
            this.startButton.Click += new System.EventHandler(this.OnStartClick);
            //
            // startWorkerButton
            //
            this.startWorkerButton.Location = new System.Drawing.Point(8, 444);
            this.startWorkerButton.Name = "startWorkerButton";
            this.startWorkerButton.Size = new System.Drawing.Size(106, 28);
            this.startWorkerButton.Text = "倒序抓取";
            this.startWorkerButton.Click += new System.EventHandler(this.OnStartWorkerClick);
            //
            // stopButton
            //
            this.stopButton.Location = new System.Drawing.Point(120, 444);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(106, 28);
            this.stopButton.Text = "停止";
            this.stopButton.Click += new System.EventHandler(this.OnStopClick);
            //
            // checkAllButton
            //
            this.checkAllButton.Location = new System.Drawing.Point(232, 444);
            this.checkAllButton.Name = "checkAllButton";
            this.checkAllButton.Size = new System.Drawing.Size(106, 28);
            this.checkAllButton.Text = "全选";
            this.checkAllButton.Click += new System.EventHandler(this.SetAllRowsOn);
            //
            // uncheckAllButton
            //
            this.uncheckAllButton.Location = new System.Drawing.Point(8, 476);
            this.uncheckAllButton.Name = "uncheckAllButton";
            this.uncheckAllButton.Size = new System.Drawing.Size(106, 28);
            this.uncheckAllButton.Text = "全不选";
            this.uncheckAllButton.Click += new System.EventHandler(this.SetAllRowsOff);
            //
            // invertButton
            //
            this.invertButton.Location = new System.Drawing.Point(120, 476);
            this.invertButton.Name = "invertButton";
            this.invertButton.Size = new System.Drawing.Size(106, 28);
            this.invertButton.Text = "反选";
            this.invertButton.Click += new System.EventHandler(this.ToggleAllRows);
            //
            // clearButton
            //
            this.clearButton.Location = new System.Drawing.Point(232, 476);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(106, 28);
            this.clearButton.Text = "清空类目";
            this.clearButton.Click += new System.EventHandler(this.ClearAllData);
            //
            // rebuildButton
            //
            this.rebuildButton.Location = new System.Drawing.Point(8, 508);
            this.rebuildButton.Name = "rebuildButton";
            this.rebuildButton.Size = new System.Drawing.Size(106, 28);
            this.rebuildButton.Text = "同步类目";
            this.rebuildButton.Click += new System.EventHandler(this.RebuildDatabase);
            //
            // deleteCategoryButton
            //
            this.deleteCategoryButton.Location = new System.Drawing.Point(120, 508);
            this.deleteCategoryButton.Name = "deleteCategoryButton";
            this.deleteCategoryButton.Size = new System.Drawing.Size(106, 28);
            this.deleteCategoryButton.Text = "同步店铺分类";
            this.deleteCategoryButton.Click += new System.EventHandler(this.DeleteSelectedCategory);
            //
            // categoryTree
            //
            this.categoryTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.categoryTree.Name = "categoryTree";
            this.categoryTree.Size = new System.Drawing.Size(200, 560);
            //
            // resultGrid
            //
            this.resultGrid.DataMember = "";
            this.resultGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultGrid.Name = "resultGrid";
            //
            // LogBox
            //
            this.LogBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogBox.Multiline = true;
            this.LogBox.Name = "LogBox";
            this.LogBox.ReadOnly = true;
            this.LogBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            //
            // logTab
            //
            this.logTab.Controls.Add(this.resultGrid);
            this.logTab.Controls.Add(this.categoryTree);
            this.logTab.Name = "logTab";
            this.logTab.Text = "宝贝列表";
            //
            // ResultsTab
            //
            this.ResultsTab.Controls.Add(this.LogBox);
            this.ResultsTab.Name = "ResultsTab";
            this.ResultsTab.Text = "运行日志";
            //
            // mainTabs
            //
            this.mainTabs.Controls.Add(this.logTab);
            this.mainTabs.Controls.Add(this.ResultsTab);
            this.mainTabs.Location = new System.Drawing.Point(346, 8);
            this.mainTabs.Name = "mainTabs";
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.Size = new System.Drawing.Size(600, 590);
            //
            // pumpTimer
            //
            this.pumpTimer.Enabled = true;
            this.pumpTimer.Interval = 500;
            this.pumpTimer.Tick += new System.EventHandler(this.PumpMessages);
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(954, 606);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.outputPathTextBox);
            this.Controls.Add(this.filterTextBox);
            this.Controls.Add(this.commandBox);
            this.Controls.Add(this.depthInput);
            this.Controls.Add(this.alwaysConvertCheck);
            this.Controls.Add(this.convertOnMatchCheck);
            this.Controls.Add(this.cacheCheckBox);
            this.Controls.Add(this.cssCheckBox);
            this.Controls.Add(this.enableMarkerCheck);
            this.Controls.Add(this.enableBackupCheck);
            this.Controls.Add(this.enableCacheCheck);
            this.Controls.Add(this.cookiesCheckBox);
            this.Controls.Add(this.enableSummaryCheck);
            this.Controls.Add(this.enableSellCheck);
            this.Controls.Add(this.logCheckBox);
            this.Controls.Add(this.copyButton);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.reloadNodeButton);
            this.Controls.Add(this.reloadButton);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.startWorkerButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.checkAllButton);
            this.Controls.Add(this.uncheckAllButton);
            this.Controls.Add(this.invertButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.rebuildButton);
            this.Controls.Add(this.deleteCategoryButton);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.priceAddLabel);
            this.Controls.Add(this.multiplierLabel);
            this.Controls.Add(this.filterLabel);
            this.Controls.Add(this.commandLabel);
            this.Name = "Form1";
            this.Text = "淘宝宝贝复制";
            ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthInput)).EndInit();
            this.mainTabs.ResumeLayout(false);
            this.logTab.ResumeLayout(false);
            this.ResultsTab.ResumeLayout(false);
            this.ResultsTab.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl mainTabs;
        private System.Windows.Forms.TabPage logTab;
        private System.Windows.Forms.TabPage ResultsTab;
        private System.Windows.Forms.TextBox LogBox;
        private System.Windows.Forms.TreeView categoryTree;
        private System.Windows.Forms.DataGrid resultGrid;
        private System.Windows.Forms.TextBox descriptionTextBox;
        private System.Windows.Forms.TextBox outputPathTextBox;
        private System.Windows.Forms.TextBox filterTextBox;
        private System.Windows.Forms.TextBox commandBox;
        private System.Windows.Forms.NumericUpDown depthInput;
        private System.Windows.Forms.Timer pumpTimer;
        private System.Windows.Forms.CheckBox alwaysConvertCheck;
        private System.Windows.Forms.CheckBox convertOnMatchCheck;
        private System.Windows.Forms.CheckBox cacheCheckBox;
        private System.Windows.Forms.CheckBox cssCheckBox;
        private System.Windows.Forms.CheckBox enableMarkerCheck;
        private System.Windows.Forms.CheckBox enableBackupCheck;
        private System.Windows.Forms.CheckBox enableCacheCheck;
        private System.Windows.Forms.CheckBox cookiesCheckBox;
        private System.Windows.Forms.CheckBox enableSummaryCheck;
        private System.Windows.Forms.CheckBox enableSellCheck;
        private System.Windows.Forms.CheckBox logCheckBox;
        private System.Windows.Forms.Button copyButton;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.Button reloadNodeButton;
        private System.Windows.Forms.Button reloadButton;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button startWorkerButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button checkAllButton;
        private System.Windows.Forms.Button uncheckAllButton;
        private System.Windows.Forms.Button invertButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button rebuildButton;
        private System.Windows.Forms.Button deleteCategoryButton;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.Label priceAddLabel;
        private System.Windows.Forms.Label multiplierLabel;
        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.Label commandLabel;
    }
}
