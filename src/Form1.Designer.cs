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
            this.itemsTab = new System.Windows.Forms.TabPage();
            this.logTab = new System.Windows.Forms.TabPage();
            this.LogBox = new System.Windows.Forms.TextBox();
            this.categoryTree = new System.Windows.Forms.TreeView();
            this.resultGrid = new System.Windows.Forms.DataGrid();
            this.addressTextBox = new System.Windows.Forms.TextBox();
            this.multiplierTextBox = new System.Windows.Forms.TextBox();
            this.filterTextBox = new System.Windows.Forms.TextBox();
            this.commandBox = new System.Windows.Forms.TextBox();
            this.priceAddInput = new System.Windows.Forms.NumericUpDown();
            this.pumpTimer = new System.Windows.Forms.Timer(this.components);
            this.alwaysConvertCheck = new System.Windows.Forms.CheckBox();
            this.convertOnMatchCheck = new System.Windows.Forms.CheckBox();
            this.redrawFirstCheck = new System.Windows.Forms.CheckBox();
            this.removeImageAddressesCheck = new System.Windows.Forms.CheckBox();
            this.removeLinksCheck = new System.Windows.Forms.CheckBox();
            this.extraPicturesCheck = new System.Windows.Forms.CheckBox();
            this.skipCopiedCheck = new System.Windows.Forms.CheckBox();
            this.noSellPropsCheck = new System.Windows.Forms.CheckBox();
            this.relativeImagePathCheck = new System.Windows.Forms.CheckBox();
            this.propertyImagesCheck = new System.Windows.Forms.CheckBox();
            this.emsCheck = new System.Windows.Forms.CheckBox();
            this.copyButton = new System.Windows.Forms.Button();
            this.exportButton = new System.Windows.Forms.Button();
            this.loadButton = new System.Windows.Forms.Button();
            this.reloadNodeButton = new System.Windows.Forms.Button();
            this.reloadButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.reverseStartButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.checkAllButton = new System.Windows.Forms.Button();
            this.uncheckAllButton = new System.Windows.Forms.Button();
            this.invertButton = new System.Windows.Forms.Button();
            this.clearCategoriesButton = new System.Windows.Forms.Button();
            this.syncCategoriesButton = new System.Windows.Forms.Button();
            this.syncShopCategoriesButton = new System.Windows.Forms.Button();
            this.addressLabel = new System.Windows.Forms.Label();
            this.priceAddLabel = new System.Windows.Forms.Label();
            this.multiplierLabel = new System.Windows.Forms.Label();
            this.filterLabel = new System.Windows.Forms.Label();
            this.commandLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.priceAddInput)).BeginInit();
            this.mainTabs.SuspendLayout();
            this.itemsTab.SuspendLayout();
            this.logTab.SuspendLayout();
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
            this.priceAddLabel.Click += new System.EventHandler(this.OnPriceAddLabelClick);
            //
            // multiplierLabel
            //
            this.multiplierLabel.Location = new System.Drawing.Point(170, 142);
            this.multiplierLabel.Name = "multiplierLabel";
            this.multiplierLabel.Size = new System.Drawing.Size(100, 20);
            this.multiplierLabel.Text = "加价百分比：";
            this.multiplierLabel.Click += new System.EventHandler(this.OnMultiplierLabelClick);
            //
            // filterLabel
            //
            this.filterLabel.Location = new System.Drawing.Point(8, 172);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new System.Drawing.Size(100, 20);
            this.filterLabel.Text = "排除标题：";
            this.filterLabel.Click += new System.EventHandler(this.OnFilterLabelClick);
            //
            // commandLabel
            //
            this.commandLabel.Location = new System.Drawing.Point(8, 202);
            this.commandLabel.Name = "commandLabel";
            this.commandLabel.Size = new System.Drawing.Size(100, 20);
            this.commandLabel.Text = "抓取查询：";
            //
            // addressTextBox
            //
            this.addressTextBox.Location = new System.Drawing.Point(8, 28);
            this.addressTextBox.Name = "addressTextBox";
            this.addressTextBox.Size = new System.Drawing.Size(330, 106);
            this.addressTextBox.Multiline = true;
            this.addressTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            //
            // priceAddInput
            //
            this.priceAddInput.Location = new System.Drawing.Point(90, 140);
            this.priceAddInput.Name = "priceAddInput";
            this.priceAddInput.Size = new System.Drawing.Size(70, 21);
            this.priceAddInput.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.priceAddInput.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            //
            // multiplierTextBox
            //
            this.multiplierTextBox.Location = new System.Drawing.Point(270, 140);
            this.multiplierTextBox.Name = "multiplierTextBox";
            this.multiplierTextBox.Size = new System.Drawing.Size(68, 21);
            this.multiplierTextBox.Text = "1";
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
            this.alwaysConvertCheck.CheckedChanged += new System.EventHandler(this.SyncAlwaysConvertFlag);
            //
            // convertOnMatchCheck
            //
            this.convertOnMatchCheck.Location = new System.Drawing.Point(178, 230);
            this.convertOnMatchCheck.Name = "convertOnMatchCheck";
            this.convertOnMatchCheck.Size = new System.Drawing.Size(165, 22);
            this.convertOnMatchCheck.Text = "描述图片匹配时下载";
            this.convertOnMatchCheck.CheckedChanged += new System.EventHandler(this.SyncConvertOnMatchFlag);
            //
            // redrawFirstCheck
            //
            this.redrawFirstCheck.Location = new System.Drawing.Point(8, 254);
            this.redrawFirstCheck.Name = "redrawFirstCheck";
            this.redrawFirstCheck.Size = new System.Drawing.Size(165, 22);
            this.redrawFirstCheck.Text = "图片先重绘";
            this.redrawFirstCheck.CheckedChanged += new System.EventHandler(this.SyncRedrawFirstFlag);
            //
            // removeImageAddressesCheck
            //
            this.removeImageAddressesCheck.Location = new System.Drawing.Point(178, 254);
            this.removeImageAddressesCheck.Name = "removeImageAddressesCheck";
            this.removeImageAddressesCheck.Size = new System.Drawing.Size(165, 22);
            this.removeImageAddressesCheck.Text = "去掉描述图片地址";
            this.removeImageAddressesCheck.CheckedChanged += new System.EventHandler(this.SyncRemoveImageAddressesFlag);
            //
            // removeLinksCheck
            //
            this.removeLinksCheck.Location = new System.Drawing.Point(8, 278);
            this.removeLinksCheck.Name = "removeLinksCheck";
            this.removeLinksCheck.Size = new System.Drawing.Size(165, 22);
            this.removeLinksCheck.Text = "去掉描述超链接";
            this.removeLinksCheck.CheckedChanged += new System.EventHandler(this.SyncRemoveLinksFlag);
            //
            // extraPicturesCheck
            //
            this.extraPicturesCheck.Location = new System.Drawing.Point(178, 278);
            this.extraPicturesCheck.Name = "extraPicturesCheck";
            this.extraPicturesCheck.Size = new System.Drawing.Size(165, 22);
            this.extraPicturesCheck.Text = "下载附图";
            this.extraPicturesCheck.CheckedChanged += new System.EventHandler(this.SyncExtraPicturesFlag);
            //
            // skipCopiedCheck
            //
            this.skipCopiedCheck.Location = new System.Drawing.Point(8, 302);
            this.skipCopiedCheck.Name = "skipCopiedCheck";
            this.skipCopiedCheck.Size = new System.Drawing.Size(165, 22);
            this.skipCopiedCheck.Text = "不重复抓取";
            this.skipCopiedCheck.CheckedChanged += new System.EventHandler(this.SyncSkipCopiedFlag);
            //
            // noSellPropsCheck
            //
            this.noSellPropsCheck.Location = new System.Drawing.Point(178, 302);
            this.noSellPropsCheck.Name = "noSellPropsCheck";
            this.noSellPropsCheck.Size = new System.Drawing.Size(165, 22);
            this.noSellPropsCheck.Text = "不抓销售属性";
            this.noSellPropsCheck.CheckedChanged += new System.EventHandler(this.SyncNoSellPropsFlag);
            //
            // relativeImagePathCheck
            //
            this.relativeImagePathCheck.Location = new System.Drawing.Point(8, 326);
            this.relativeImagePathCheck.Name = "relativeImagePathCheck";
            this.relativeImagePathCheck.Size = new System.Drawing.Size(165, 22);
            this.relativeImagePathCheck.Text = "图片用相对地址";
            this.relativeImagePathCheck.CheckedChanged += new System.EventHandler(this.SyncRelativeImagePathFlag);
            //
            // propertyImagesCheck
            //
            this.propertyImagesCheck.Location = new System.Drawing.Point(178, 326);
            this.propertyImagesCheck.Name = "propertyImagesCheck";
            this.propertyImagesCheck.Size = new System.Drawing.Size(165, 22);
            this.propertyImagesCheck.Text = "下载属性图片";
            this.propertyImagesCheck.CheckedChanged += new System.EventHandler(this.SyncPropertyImagesFlag);
            //
            // emsCheck
            //
            this.emsCheck.Location = new System.Drawing.Point(8, 350);
            this.emsCheck.Name = "emsCheck";
            this.emsCheck.Size = new System.Drawing.Size(165, 22);
            this.emsCheck.Text = "EMS快递";
            //
            // copyButton
            //
            this.copyButton.Location = new System.Drawing.Point(8, 380);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(106, 28);
            this.copyButton.Text = "按地址复制";
            this.copyButton.Click += new System.EventHandler(this.OnCopyClick);
            //
            // exportButton
            //
            this.exportButton.Location = new System.Drawing.Point(120, 380);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(106, 28);
            this.exportButton.Text = "导出选中宝贝";
            this.exportButton.Click += new System.EventHandler(this.OnExportClick);
            //
            // loadButton
            //
            this.loadButton.Location = new System.Drawing.Point(232, 380);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(106, 28);
            this.loadButton.Text = "加载宝贝";
            this.loadButton.Click += new System.EventHandler(this.OnLoadClick);
            //
            // reloadNodeButton
            //
            this.reloadNodeButton.Location = new System.Drawing.Point(8, 412);
            this.reloadNodeButton.Name = "reloadNodeButton";
            this.reloadNodeButton.Size = new System.Drawing.Size(106, 28);
            this.reloadNodeButton.Text = "删除并重新加载";
            this.reloadNodeButton.Click += new System.EventHandler(this.OnReloadNodeClick);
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
            // reverseStartButton
            //
            this.reverseStartButton.Location = new System.Drawing.Point(8, 444);
            this.reverseStartButton.Name = "reverseStartButton";
            this.reverseStartButton.Size = new System.Drawing.Size(106, 28);
            this.reverseStartButton.Text = "倒序抓取";
            this.reverseStartButton.Click += new System.EventHandler(this.OnReverseStartClick);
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
            // clearCategoriesButton
            //
            this.clearCategoriesButton.Location = new System.Drawing.Point(232, 476);
            this.clearCategoriesButton.Name = "clearCategoriesButton";
            this.clearCategoriesButton.Size = new System.Drawing.Size(106, 28);
            this.clearCategoriesButton.Text = "清空类目";
            this.clearCategoriesButton.Click += new System.EventHandler(this.ClearCategories);
            //
            // syncCategoriesButton
            //
            this.syncCategoriesButton.Location = new System.Drawing.Point(8, 508);
            this.syncCategoriesButton.Name = "syncCategoriesButton";
            this.syncCategoriesButton.Size = new System.Drawing.Size(106, 28);
            this.syncCategoriesButton.Text = "同步类目";
            this.syncCategoriesButton.Click += new System.EventHandler(this.SyncCategories);
            //
            // syncShopCategoriesButton
            //
            this.syncShopCategoriesButton.Location = new System.Drawing.Point(120, 508);
            this.syncShopCategoriesButton.Name = "syncShopCategoriesButton";
            this.syncShopCategoriesButton.Size = new System.Drawing.Size(106, 28);
            this.syncShopCategoriesButton.Text = "同步店铺分类";
            this.syncShopCategoriesButton.Click += new System.EventHandler(this.SyncShopCategories);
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
            // itemsTab
            //
            this.itemsTab.Controls.Add(this.resultGrid);
            this.itemsTab.Controls.Add(this.categoryTree);
            this.itemsTab.Name = "itemsTab";
            this.itemsTab.Text = "宝贝列表";
            //
            // logTab
            //
            this.logTab.Controls.Add(this.LogBox);
            this.logTab.Name = "logTab";
            this.logTab.Text = "运行日志";
            //
            // mainTabs
            //
            this.mainTabs.Controls.Add(this.itemsTab);
            this.mainTabs.Controls.Add(this.logTab);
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
            this.Controls.Add(this.addressTextBox);
            this.Controls.Add(this.multiplierTextBox);
            this.Controls.Add(this.filterTextBox);
            this.Controls.Add(this.commandBox);
            this.Controls.Add(this.priceAddInput);
            this.Controls.Add(this.alwaysConvertCheck);
            this.Controls.Add(this.convertOnMatchCheck);
            this.Controls.Add(this.redrawFirstCheck);
            this.Controls.Add(this.removeImageAddressesCheck);
            this.Controls.Add(this.removeLinksCheck);
            this.Controls.Add(this.extraPicturesCheck);
            this.Controls.Add(this.skipCopiedCheck);
            this.Controls.Add(this.noSellPropsCheck);
            this.Controls.Add(this.relativeImagePathCheck);
            this.Controls.Add(this.propertyImagesCheck);
            this.Controls.Add(this.emsCheck);
            this.Controls.Add(this.copyButton);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.reloadNodeButton);
            this.Controls.Add(this.reloadButton);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.reverseStartButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.checkAllButton);
            this.Controls.Add(this.uncheckAllButton);
            this.Controls.Add(this.invertButton);
            this.Controls.Add(this.clearCategoriesButton);
            this.Controls.Add(this.syncCategoriesButton);
            this.Controls.Add(this.syncShopCategoriesButton);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.priceAddLabel);
            this.Controls.Add(this.multiplierLabel);
            this.Controls.Add(this.filterLabel);
            this.Controls.Add(this.commandLabel);
            this.Name = "Form1";
            this.Text = "淘宝宝贝复制";
            ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.priceAddInput)).EndInit();
            this.mainTabs.ResumeLayout(false);
            this.itemsTab.ResumeLayout(false);
            this.logTab.ResumeLayout(false);
            this.logTab.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl mainTabs;
        private System.Windows.Forms.TabPage itemsTab;
        private System.Windows.Forms.TabPage logTab;
        private System.Windows.Forms.TextBox LogBox;
        private System.Windows.Forms.TreeView categoryTree;
        private System.Windows.Forms.DataGrid resultGrid;
        private System.Windows.Forms.TextBox addressTextBox;
        private System.Windows.Forms.TextBox multiplierTextBox;
        private System.Windows.Forms.TextBox filterTextBox;
        private System.Windows.Forms.TextBox commandBox;
        private System.Windows.Forms.NumericUpDown priceAddInput;
        private System.Windows.Forms.Timer pumpTimer;
        private System.Windows.Forms.CheckBox alwaysConvertCheck;
        private System.Windows.Forms.CheckBox convertOnMatchCheck;
        private System.Windows.Forms.CheckBox redrawFirstCheck;
        private System.Windows.Forms.CheckBox removeImageAddressesCheck;
        private System.Windows.Forms.CheckBox removeLinksCheck;
        private System.Windows.Forms.CheckBox extraPicturesCheck;
        private System.Windows.Forms.CheckBox skipCopiedCheck;
        private System.Windows.Forms.CheckBox noSellPropsCheck;
        private System.Windows.Forms.CheckBox relativeImagePathCheck;
        private System.Windows.Forms.CheckBox propertyImagesCheck;
        private System.Windows.Forms.CheckBox emsCheck;
        private System.Windows.Forms.Button copyButton;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.Button reloadNodeButton;
        private System.Windows.Forms.Button reloadButton;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button reverseStartButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button checkAllButton;
        private System.Windows.Forms.Button uncheckAllButton;
        private System.Windows.Forms.Button invertButton;
        private System.Windows.Forms.Button clearCategoriesButton;
        private System.Windows.Forms.Button syncCategoriesButton;
        private System.Windows.Forms.Button syncShopCategoriesButton;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.Label priceAddLabel;
        private System.Windows.Forms.Label multiplierLabel;
        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.Label commandLabel;
    }
}
