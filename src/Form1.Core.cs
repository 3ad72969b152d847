/*
 * Holds the main form's shared state and its two crawl entry points, plus the registration and
 * trial checks that read small files beside the executable. CrawlUrl continues only if isLoggedIn
 * is true after Login. It then clears the copied items and walks every row of the imports table.
 * For each shop it reads page 1, takes the returned count as the number of pages, and reads the
 * rest. CrawlPages instead runs the query typed in commandBox and hands each row to CrawlPage.
 * Both loops check StopRequested between rows, and the download worker reports its outcome through
 * DownloadState.
 */
using System;
using System.IO;
using System.Net;
using System.Data.OleDb;
using System.Windows.Forms;

namespace CopyPP
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static references to the main form and the registration form, reachable from other
        /// classes without passing instances around.
        /// </summary>
        public static Form1 mymain;
        public static frmReg myreg;

        /// <summary>
        /// Set by OnStopClick and cleared when a crawl starts. It is volatile because worker
        /// threads poll it while the UI thread writes it.
        /// </summary>
        private volatile bool StopRequested = false;
        /// <summary>
        /// Outcome flag shared with the download workers. DownloadImage waits while it is above 0.
        /// The workers set 2 on success and 3 on failure, and DownloadImage sets 404 when the error
        /// text contains 404.
        /// </summary>
        private volatile int DownloadState = 0;
        /// <summary>
        /// Inputs for the download workers, which as thread methods take no arguments; they must be
        /// set before the thread starts.
        /// </summary>
        private string DownloadUrl = "";
        private string DownloadPath = "";
        private string Referer = "";
        private bool HighQualityEnabled = false;
        // 每个宝贝最多下载的属性图片数，0 表示不限段数也不下载属性图片
        private int MaxParts = 24;
        private CookieContainer cookieJar;
        /// <summary>
        /// Read by CrawlUrl right after Login; when it is false the crawl ends with a log line and
        /// nothing is cleared.
        /// </summary>
        private bool isLoggedIn = false;
        private string productInfo = "";
        private int imageCount = 0;
        /// <summary>
        /// Name of the CrawlUrl phase in progress, including the shop id while shops are read.
        /// </summary>
        private string currentStep = "";
        private string baseUrl = "";
        /// <summary>
        /// Link that OpenLink starts, but only when it is an absolute http or https URL.
        /// </summary>
        private string OpenTarget = "";

        public Form1()
        {
            // The navigation tree is loaded at once, and closing and grid visibility are hooked to
            // the handlers below.
            InitializeComponent();
            LoadNavigationTree();
            this.FormClosed += new FormClosedEventHandler(OnMainFormClosed);
            resultGrid.VisibleChanged += new EventHandler(OnResultGridVisibleChanged);
        }

        private void OnMainFormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the main form runs ExitApp, so the program ends with it.
            ExitApp();
        }

        // Mono's DataGrid binds the column styles of a table style only when the style is added:
        // the styles that LoadSelectedNodeData puts in after adding its table style are never
        // painted, and painting the ones it took out throws. Adding the style again binds them.
        private void OnResultGridVisibleChanged(object sender, EventArgs e)
        {
            // Only the first table style is rebound; with no styles or a hidden grid nothing is
            // touched.
            if (resultGrid.Visible && resultGrid.TableStyles.Count > 0)
            {
                DataGridTableStyle style = resultGrid.TableStyles[0];
                resultGrid.TableStyles.Remove(style);
                resultGrid.TableStyles.Add(style);
            }
        }

        private void OnStopClick(object sender, System.EventArgs e)
        {
            // Only raises the flag; loops stop at their next check, so a fetch in progress
            // finishes first.
            StopRequested = true;
            AppendLog("正在停止...", 1);
        }

        /// <summary>
        /// 注册码是否与本机机器码相符
        /// </summary>
        public bool IsRegistered()
        {
            // A missing file means unregistered; otherwise the trimmed text must equal GetMD5 of
            // the machine code exactly, with a case-sensitive comparison.
            string regFile = Application.StartupPath + "\\reg.dat";
            if (!File.Exists(regFile))
            {
                return false;
            }
            return File.ReadAllText(regFile).Trim().Equals(GetMD5(frmReg.GetMachineCode(), "CopyPP"));
        }

        /// <summary>
        /// 试用提示，每天显示一次
        /// </summary>
        public void ShowDailyMessage()
        {
            string dayFile = Application.StartupPath + "\\daily.dat";
            // The yyyy-MM-dd date is what the file holds, so the message shows once per calendar
            // day.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (File.Exists(dayFile) && File.ReadAllText(dayFile).Trim().Equals(today))
            {
                return;
            }
            // Written before the box is shown, so closing the program while the box is open still
            // counts for today.
            File.WriteAllText(dayFile, today);
            MessageBox.Show(this, "您正在使用试用版，每次最多复制两个宝贝。注册后可使用全部功能。", "试用提示");
        }

        /// <summary>
        /// 宝贝页面里的类目ID
        /// </summary>
        private string determineShopCat(string html)
        {
            // Finds the first "categoryId":" key; the 14 skipped below is that key's length, so
            // for "categoryId":"123" the value starts at 1.
            int pos = html.IndexOf("\"categoryId\":\"");
            if (pos < 0)
            {
                // A page without the key gives an empty category rather than an error.
                return "";
            }
            string cat = html.Substring(pos + 14);
            // Cuts at the next quote, which ends the value.
            return cat.Substring(0, cat.IndexOf("\""));
        }

        /// <summary>
        /// 线程方法：把 DownloadUrl 原样保存到 DownloadPath
        /// </summary>
        private void DownloadFileWorker()
        {
            try
            {
                // Saves the body unchanged with a 30 s timeout. Any failure, including a bad URL
                // or path, sets DownloadState to 3 instead of throwing.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(DownloadUrl);
                req.Timeout = 30000;
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                using (Stream input = res.GetResponseStream())
                using (FileStream output = File.Create(DownloadPath))
                {
                    input.CopyTo(output);
                }
                DownloadState = 2;
            }
            catch (Exception)
            {
                DownloadState = 3;
            }
        }

        /// <summary>
        /// 登录供货商网站，按导入列表重新读取各店铺的宝贝
        /// </summary>
        private void CrawlUrl()
        {
            // Clears an earlier stop so a new crawl can run.
            StopRequested = false;
            // Switches to the log tab so progress is visible.
            mainTabs.SelectedTab = logTab;
            currentStep = "登录";
            Login();
            if (!isLoggedIn)
            {
                AppendLog("登录供货商网站失败！", 1);
                return;
            }
            currentStep = "清空宝贝";
            // Runs only after a successful login, so a failed login leaves the old items in place.
            ClearCopyItems();

            currentStep = "读取店铺宝贝";
            DataBase db = new DataBase();
            OleDbCommand myCmd = new OleDbCommand("select supplier_iid,supplier_shopid,supplier_shopname,groupname from imports");
            db.Open();
            OleDbDataReader myReader = db.ExecuteCmd4Reader(myCmd);
            // Stop is checked before each shop and each page, so the current page finishes first.
            while (!StopRequested && myReader.Read())
            {
                string supplier_iid = myReader.GetString(0);
                string supplier_shopid = myReader.GetString(1);
                string groupname = myReader.GetString(3);
                string listUrl = "http://www.supplier.example/shop/" + supplier_shopid + "/auctions/";
                currentStep = "读取店铺宝贝:" + supplier_shopid;
                // The return value of page 1 is taken as the page count. For example, a count of 3
                // then fetches pages 2 and 3, while a count of 1 or less fetches nothing more.
                int pageCount = FetchItemPage(0, supplier_iid, supplier_shopid, groupname, listUrl, 1);
                for (int page = 2; page <= pageCount && !StopRequested; page++)
                {
                    FetchItemPage(0, supplier_iid, supplier_shopid, groupname, listUrl, page);
                }
            }
            myReader.Close();
            db.Close();

            currentStep = "加载分组";
            // Reloaded so the groups from the new items show in the tree.
            LoadNavigationTree();
            AppendLog("数据重新加载完毕！", 1);
        }

        /// <summary>
        /// 线程方法：按 commandBox 里的查询逐条抓取
        /// </summary>
        private void CrawlPages()
        {
            StopRequested = false;
            try
            {
                DataBase db = new DataBase();
                // The query comes straight from commandBox. Its columns must be, in order, an
                // integer and four strings, which become CrawlPage's num, listmakepath, referurl,
                // ssid and start URL.
                OleDbCommand myCmd = new OleDbCommand(commandBox.Text);
                db.Open();
                OleDbDataReader myReader = db.ExecuteCmd4Reader(myCmd);
                while (!StopRequested && myReader.Read())
                {
                    string supplier_iid = myReader.GetString(1);
                    AppendLog("loading:" + supplier_iid + "(" + myReader.GetString(3) + ")", 1);
                    // Each row starts at flag 1; CrawlPage follows later pages by itself.
                    CrawlPage(myReader.GetInt32(0), supplier_iid, myReader.GetString(2), myReader.GetString(3), myReader.GetString(4), 1);
                }
                myReader.Close();
                db.Close();
                AppendLog("complete:抓取结束。", 1);
            }
            catch (Exception ex)
            {
                // Any error, including a query with the wrong column types, ends the whole run
                // with one log line.
                AppendLog("抓取出错：" + ex.Message, 1);
            }
        }
    }
}
