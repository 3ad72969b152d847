using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Management;  //在名称空间处引用
using MemoryAccess;
namespace CopyPP
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region 网页抓取与解析
        [MethodImpl(MethodImplOptions.NoInlining)] private string FetchText(string url)
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);//建立HttpWebRequest对象
            req.Timeout = 2 * 60000; //设置2分钟超时
            HttpWebResponse result = (HttpWebResponse)req.GetResponse();//从互联网取得网页的响应
            StreamReader reader = new StreamReader(result.GetResponseStream(), Encoding.Default);//读取返回数据
            String html = reader.ReadToEnd();//将返回数据转换成字符串
            reader.Close();
            result.Close();
            return html;
        }
        [MethodImpl(MethodImplOptions.NoInlining)] private string FetchTextWithReferer(string url, string _refer)
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);//建立HttpWebRequest对象
            req.Referer =_refer; //设置来源页
            HttpWebResponse result = (HttpWebResponse)req.GetResponse();//从互联网取得网页的响应
            StreamReader reader = new StreamReader(result.GetResponseStream(), Encoding.Default);//读取返回数据
            String html = reader.ReadToEnd();//将返回数据转换成字符串
            reader.Close();
            result.Close();
            return html;
        }

        /// <summary>
        /// Returns the path of a local image, downloading it if needed. Return values: the existing
        /// path when the file is already there, an empty string when the download step reports
        /// state 404, and otherwise a path that may have been changed during retries or by the
        /// worker through DownloadPath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private string DownloadImageFile(string url, string filepath, string _refer)
        {

            // Rewrites a URL-like prefix in the path so the later File.Exists check looks at a
            // backslash path.
            filepath = filepath.Replace("http:/", "http:\\");
            // Budgets: reUp allows one re-fetch of a file over 512 KB, reDo allows one retry after
            // an exception, and reTime allows three passes (2, 1, 0) before the placeholder is
            // used.
            int reUp = 1; //这是重试次数
            int reDo = 1;
            int reTime = 2;
            // An existing file is returned as it is, so an earlier placeholder or partial file is
            // never replaced here.
            if (File.Exists(filepath))
            {
                return filepath;
            }
            // downloadRoute drives the loop. -1 means the first pass and 0 means use
            // DownloadFileWorker next. 1 is set while that worker runs, 2 after it succeeds, and 3
            // means a second direct DownloadImage pass.
            int downloadRoute = -1;
            // With the cache box checked, the first pass goes to DownloadImage. Otherwise it
            // starts with DownloadFileWorker.
            if (redrawFirstCheck.Checked)
            {
                downloadRoute = -1;
            }
            else
            { downloadRoute = 0; }
            while (true)
            {
                try
                {
                    // Once retries run out, the placeholder from the startup folder is copied into
                    // place. Paths containing ".gif" get nodata.gif and all others get nodata.jpg.
                    if (reTime < 0)
                    {
                        try
                        {
                            if (filepath.ToLower().IndexOf(".gif") >= 0)
                            {
                                System.IO.File.Copy(Application.StartupPath + "\\nodata.gif", filepath);
                                return filepath;
                            }
                            else
                            {
                                System.IO.File.Copy(Application.StartupPath + "\\nodata.jpg", filepath);
                            }

                        }

                        catch (Exception k)
                        {

                            // File.Copy throws if the placeholder is missing or the target already
                            // exists. That failure is only logged, and the path is still returned
                            // even though no file may exist there.
                            AppendLog("请确定本目录下存在nodata.jpg " + k.Message, 1);
                        }
                        return filepath;
                    }

                    else
                    {

                        if (downloadRoute == 0)
                        {

                            downloadRoute = 1;
                            DownloadUrl = url;
                            DownloadPath = filepath;
                            DownloadState = 0;
                            // The download runs on a worker thread, and this thread pumps messages
                            // until DownloadState leaves 0, so the form stays responsive. The
                            // worker must always set a non-zero state, or this loop never ends.
                            Thread th = new Thread(new ThreadStart(DownloadFileWorker));
                            th.Start();
                            while (DownloadState == 0)
                            {
                                Application.DoEvents();
                                Thread.Sleep(10);
                            }

                            // State 3 is treated as a failed attempt. It costs one reTime, and the
                            // loop goes back round with downloadRoute still 1, so the next pass falls
                            // through to the DownloadImage path below.
                            if (DownloadState == 3)
                            {
                                downloadRoute = 1;
                                reTime--;
                                continue;
                            }

                            downloadRoute = 2;
                            FileInfo fileInfo = new FileInfo(filepath);
                            // Size in whole kilobytes with integer division. A file under 1024
                            // bytes counts as 0 and gets the placeholder. For example, 900 bytes
                            // gives 0, and 600000 bytes gives 585.
                            long sizeInKb = fileInfo.Length / 1024;

                            // The placeholder overwrites the small file already at this path.
                            if (sizeInKb == 0)
                            {
                                try
                                {
                                   if (filepath.ToLower().IndexOf(".gif") >= 0)
                                    {
                                        System.IO.File.Copy(Application.StartupPath + "\\nodata.gif", filepath, true);
                                        return filepath;
                                    }
                                    System.IO.File.Copy(Application.StartupPath + "\\nodata.jpg", filepath, true);


                                }
                                catch (Exception)
                                { }
                                return filepath;

                            }
                            // A file over 512 KB is deleted and fetched once more through
                            // DownloadImage with HighQualityEnabled off. reUp keeps this to one
                            // time per call.
                            if ((sizeInKb > 512 && reUp > 0) || DownloadState == 3)
                            {

                                reUp--;
                                try
                                { File.Delete(filepath); }
                                catch (Exception)
                                { }
                                HighQualityEnabled = false;
                                DownloadUrl = url;
                                DownloadPath = filepath;
                                Referer = _refer;
                                DownloadState = 0;
                                Thread th1 = new Thread(new ThreadStart(DownloadImage));
                                th1.Start();
                                while (DownloadState == 0)
                                {
                                    Application.DoEvents();
                                    Thread.Sleep(10);
                                }
                                // The worker may hand back a different path through DownloadPath,
                                // so later steps and the return value use it.
                                filepath = DownloadPath;
                                if (DownloadState == 404)
                                {
                                    return "";
                                }
                                if (DownloadState == 3)
                                {
                                    reTime--;
                                    downloadRoute = 0; ;
                                    continue;
                                }

                            }
                            return filepath;
                        }
                        if (downloadRoute == -1)
                        {
                            downloadRoute = 0;
                        }
                        else
                        {

                            downloadRoute = 3;
                        }
                        // First or repeat direct fetch with HighQualityEnabled on. Unlike the
                        // DownloadFileWorker branch, this one also passes the referer.
                        HighQualityEnabled = true;
                        DownloadUrl = url;
                        DownloadPath = filepath;
                        Referer = _refer;
                        DownloadState = 0;
                        Thread th2 = new Thread(new ThreadStart(DownloadImage));
                        th2.Start();

                        while (DownloadState == 0)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        filepath = DownloadPath;
                        if (DownloadState == 404)
                        {

                            return "";
                        }


                        // A failed direct fetch switches to DownloadFileWorker on the next pass
                        // and uses up one reTime.
                        if (DownloadState == 3)
                        {
                            downloadRoute = 0;
                            reTime--;
                            continue;
                        }
                        FileInfo finfo = new FileInfo(filepath);
                        // Same rule as above: under 1 KB is treated as empty, and over 512 KB
                        // triggers one lower-quality re-fetch.
                        long allsize = finfo.Length / 1024;

                        if (allsize == 0)
                        {
                            try
                            {
                                if (filepath.ToLower().IndexOf(".gif") >= 0)
                                {
                                    System.IO.File.Copy(Application.StartupPath + "\\nodata.gif", filepath, true);
                                    return filepath;
                                }
                                System.IO.File.Copy(Application.StartupPath + "\\nodata.jpg", filepath, true);


                            }
                            catch (Exception)
                            { }
                            return filepath;

                        }
                        if (allsize > 512 && reUp > 0)
                        {
                            reUp--;
                            try
                            { File.Delete(filepath); }
                            catch (Exception)
                            { }
                            HighQualityEnabled = false;
                            DownloadUrl = url;
                            DownloadPath = filepath;
                            Referer = _refer;
                            DownloadState = 0;
                            Thread th1 = new Thread(new ThreadStart(DownloadImage));
                            th1.Start();
                            while (DownloadState == 0)
                            {
                                Application.DoEvents();
                                Thread.Sleep(10);
                            }
                            filepath = DownloadPath;
                            if (DownloadState == 404)
                            {
                                return "";
                            }
                            if (DownloadState == 3)
                            {

                                reTime--;
                                downloadRoute = 0; ;
                                continue;
                            }


                        }
                        return (filepath);
                    }

                }
                catch (Exception)
                {
                    // After any exception the loop waits about 3 seconds in total. This blocks the
                    // UI thread, because no DoEvents runs here.
                    Thread.Sleep(1000);
                    Thread.Sleep(1000); reDo--;
                    Thread.Sleep(1000);

                    // On the first exception the path is renamed from ".jpg" to ".1.jpg", so the
                    // retry writes a new file instead of tripping over a partial one. For example,
                    // a.jpg becomes a.1.jpg. A second exception uses the placeholder instead.
                    if (reDo >= 0)
                    {
                        filepath = filepath.Replace(".jpg", ".1.jpg");
                        reTime--;
                        continue;
                    }
                    try
                    {

                        if (filepath.ToLower().IndexOf(".gif") >= 0)
                        {
                            System.IO.File.Copy(Application.StartupPath + "\\nodata.gif", filepath);

                        }
                        else
                        {
                            System.IO.File.Copy(Application.StartupPath + "\\nodata.jpg", filepath);
                        }


                    }
                    catch (Exception)
                    { }
                    return filepath;

                }
            }
        }

        /// <summary>
        /// Like DownloadImageFile, but a successful download is redrawn and saved, and every
        /// give-up returns an empty string instead of a placeholder. The same retry budgets apply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private string DownloadAndResizeImage(string url, string filepath, string _refer)
        {
            int reUp = 1; //这是重试次数
            int reDo = 1;
            int reTime = 2;

            if (File.Exists(filepath))
            {
                return filepath;
            }

            // Starts at -1, so the first pass fetches and redraws directly. DownloadFileWorker is
            // used only after a redraw failure sets downloadRoute to 0.
            int downloadRoute = -1;
            while (true)
            {
                try
                {
                    if (reTime < 0)
                    {
                        return "";
                    }

                    if (downloadRoute == 0)
                    {
                        downloadRoute = 1;
                        DownloadUrl = url;
                        DownloadPath = filepath;
                        DownloadState = 0;
                        Thread th = new Thread(new ThreadStart(DownloadFileWorker));
                        th.Start();
                        while (DownloadState == 0)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }

                        // A failed worker download uses up reDo as well as reTime, so a second
                        // failure of this kind ends the call with an empty string.
                        if (DownloadState == 3)
                        {
                            reDo--;
                            Thread.Sleep(500);
                            if (reDo < 0)
                            {
                                return "";
                            }
                            filepath = filepath.Replace(ProcessMemoryHelper.DecryptPayloadString(38328), ProcessMemoryHelper.DecryptPayloadString(38340));
                            reTime--;
                            continue;
                        }

                        downloadRoute = 2;
                        FileInfo fileInfo = new FileInfo(filepath);
                        long sizeInKb = fileInfo.Length / 1024;
                        // Files under 1 KB count as failed here, and no placeholder is written.
                        if (sizeInKb == 0)
                        {
                            return "";
                        }
                        if (sizeInKb <= 512 || reUp <= 0)
                        {
                            return filepath;
                        }

                        reUp--;
                        try
                        { File.Delete(filepath); }
                        catch (Exception)
                        { }

                        HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);//建立HttpWebRequest对象
                        req.Timeout = 30000; //设置30s超时
                        req.Referer = _refer;
                        HttpWebResponse result = (HttpWebResponse)req.GetResponse();
                        // Only responses whose content type does not contain the checked text are
                        // decoded and redrawn. Other responses rename the path, use up one reTime
                        // and go round the loop again.
                        if (result.ContentType.ToLower().IndexOf(ProcessMemoryHelper.DecryptPayloadString(38294)) < 0)
                        {
                            Image photo = new Bitmap(result.GetResponseStream());
                            try
                            {
                                // Draws the image onto itself and sets two short black lines: one
                                // at the centre and one at the top-left corner. This changes the
                                // saved pixels slightly. For a 800x600 image the marks are at
                                // (400,300)-(400,301) and (0,0)-(0,1).
                                Graphics graphics = Graphics.FromImage(photo);
                                graphics.InterpolationMode = InterpolationMode.Low;
                                graphics.SmoothingMode = SmoothingMode.HighSpeed;
                                graphics.DrawImage(photo, 0, 0);
                                graphics.DrawLine(Pens.Black, new Point(photo.Width / 2, photo.Height / 2), new Point(photo.Width / 2, photo.Height / 2 + 1));
                                graphics.DrawLine(Pens.Black, new Point(0, 0), new Point(0, 1));
                                // Save picks the format from the image's raw format, not from the
                                // file extension.
                                photo.Save(filepath);
                                result.Close();
                                // reTime is lowered even on success. This has no effect because
                                // the method returns right after.
                                reTime--;
                            }
                            catch (Exception)
                            {
                                reTime--;
                                continue;
                            }
                            return filepath;
                        }
                        result.Close();
                        filepath = filepath.Replace(ProcessMemoryHelper.DecryptPayloadString(38304), ProcessMemoryHelper.DecryptPayloadString(38316));
                        reTime--;
                        continue;
                    }

                    if (downloadRoute == -1)
                    {
                        downloadRoute = 0;
                    }
                    else
                    { downloadRoute = 3; }

                    HttpWebRequest imgReq = (HttpWebRequest)HttpWebRequest.Create(url);//建立HttpWebRequest对象
                    imgReq.Timeout = 30000; //设置30s超时
                    imgReq.Referer = _refer;
                    HttpWebResponse imgResult = (HttpWebResponse)imgReq.GetResponse();
                    // On a repeat pass, a response of the checked content type is skipped, uses up
                    // one reTime and the path is renamed before trying again.
                    if (downloadRoute == 3 && imgResult.ContentType.ToLower().IndexOf(ProcessMemoryHelper.DecryptPayloadString(38352)) >= 0)
                    {
                        imgResult.Close();
                        filepath = filepath.Replace(ProcessMemoryHelper.DecryptPayloadString(38362), ProcessMemoryHelper.DecryptPayloadString(38374));
                        reTime--;
                        continue;
                    }

                    downloadRoute = 4;
                    // new Bitmap throws for data that is not an image. That exception lands in the
                    // outer catch, which has the ".1.jpg" retry and the 3-second wait.
                    Image image = new Bitmap(imgResult.GetResponseStream());
                    try
                    {
                        Graphics canvas = Graphics.FromImage(image);
                        canvas.InterpolationMode = InterpolationMode.Low;
                        canvas.SmoothingMode = SmoothingMode.HighSpeed;
                        canvas.DrawImage(image, 0, 0);
                        canvas.DrawLine(Pens.Black, new Point(image.Width / 2, image.Height / 2), new Point(image.Width / 2, image.Height / 2 + 1));
                        canvas.DrawLine(Pens.Black, new Point(0, 0), new Point(0, 1));
                        image.Save(filepath);
                        imgResult.Close();
                    }
                    catch (Exception)
                    {
                        // A drawing or saving failure switches to the DownloadFileWorker route for
                        // the next pass.
                        downloadRoute = 0;
                        reTime--;
                        continue;
                    }
                    return (filepath);

                }
                catch (Exception)
                {


                    Thread.Sleep(1000);
                    Thread.Sleep(1000); reDo--;
                    Thread.Sleep(1000);
                    if (reDo >= 0)
                    {
                        filepath = filepath.Replace(".jpg", ".1.jpg");
                        reTime--;
                        continue;
                    }

                    return "";

                }
            }
        }

        /// <summary>
        /// Pulls an item number out of a URL or page text. Several markers are tried in order, and
        /// the first one found wins. The result is an empty string when none match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private string GetTaobaoNo(string url_product)
        {
            string resultString = "";

            // HTML-escaped ampersands are turned back into plain ones first, so the "&" that ends
            // the value can be found.
            url_product = url_product.Replace("&amp;", "&");
            int n = url_product.IndexOf("item_num_id");

            // The checks use > 0, so a marker at position 0 is ignored.
            if (n > 0)
            {
                // The skip lengths are counted past each marker. A value at the end of the text
                // has no "&" after it, so one is appended to end the cut there.
                resultString = url_product.Substring(n + 14) + "&";
                return resultString.Substring(0, resultString.IndexOf("&"));
            }

            n = url_product.IndexOf("\"itemNumId\":\"");

            if (n > 0)
            {
                resultString = url_product.Substring(n + 13);
                return resultString.Substring(0, resultString.IndexOf("\""));
            }

            n = url_product.IndexOf("' id_num='");
            if (n > 0)
            {

                resultString = url_product.Substring(n + 10);
                return resultString.Substring(0, resultString.IndexOf("' version="));



            }
            n = url_product.IndexOf("itemID=");
            if (n < 0)
            {
                // This repeats the same search, so it never finds anything new.
                n = url_product.IndexOf("itemID=");
            }
            if (n > 0)
            {
                resultString = url_product.Substring(n + 7);
                return resultString.Substring(0, resultString.IndexOf("\""));
            }


            if (url_product.LastIndexOf("itemId:") > 0)
            {
                // Skips 11 characters past the last "itemId:" to reach the value, and then reads
                // up to the next double quote.
                resultString = url_product.Substring(url_product.LastIndexOf("itemId:")+11);
                return resultString.Substring(0, resultString.IndexOf("\""));
            }


            // A fixed item number is returned when the text contains exactly this id parameter.
            if (url_product.IndexOf("id=536553951620") >= 0)
            {

                return "536553951620";
            }
            return "";
        }
        
        
        /// <summary>
        /// Builds one string by alternating fixed labels with fields cut from the page. For each
        /// field the start offset is skipped and the text is read up to an end marker. A field that
        /// is not found is left out, and its label is still appended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private string ParseProductInfo(string html)
        {

            // n records the last step reached, so the log line shows where parsing failed. Any
            // missing end marker makes Substring throw, and the whole result becomes an empty
            // string.
            int n = 0;
            try
            {

                string resultString = ProcessMemoryHelper.DecryptPayloadString(38718);


                int index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38738));
                if (index > 0)
                {
                    string retst = html.Substring(index + 7);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38756)));

                    resultString += retst;

                }

                resultString += ProcessMemoryHelper.DecryptPayloadString(38762);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38792));
                if (index > 0)
                {
                    string retst = html.Substring(index + 7);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38810)));

                    resultString += retst;

                }
                n = 1;

                resultString += ProcessMemoryHelper.DecryptPayloadString(38816);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38838));
                if (index > 0)
                {
                    string retst = html.Substring(index + 4);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38850)));

                    resultString += retst;

                }
                n = 2;

                resultString += ProcessMemoryHelper.DecryptPayloadString(38856);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38888));
                if (index > 0)
                {
                    string retst = html.Substring(index + 4);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38900)));

                    resultString += retst;

                }
                n = 3;

                resultString += ProcessMemoryHelper.DecryptPayloadString(38906);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38940));
                if (index > 0)
                {
                    string retst = html.Substring(index + 7);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38958)));

                    resultString += retst;

                }
                n = 4;

                resultString += ProcessMemoryHelper.DecryptPayloadString(38964);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38978));
                if (index > 0)
                {
                    string retst = html.Substring(index + 5);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(38992)));

                    resultString += retst;

                }
                n = 5;

                resultString += ProcessMemoryHelper.DecryptPayloadString(38998);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39018));
                if (index > 0)
                {
                    string retst = html.Substring(index + 5);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39032)));

                    resultString += retst;

                }

                resultString += ProcessMemoryHelper.DecryptPayloadString(39038);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39070));
                if (index > 0)
                {
                    string retst = html.Substring(index + 6);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39086)));

                    resultString += retst;

                }
                n = 6;

                resultString += ProcessMemoryHelper.DecryptPayloadString(39092);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39128));
                if (index > 0)
                {
                    string retst = html.Substring(index + 9);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39150)));

                    resultString += retst;

                }
                n = 7;

                resultString += ProcessMemoryHelper.DecryptPayloadString(39156);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39196));
                if (index > 0)
                {
                    string retst = html.Substring(index + 6);
                    // Skips to two characters past an inner marker. When that marker is missing,
                    // IndexOf returns -1 and this becomes +1, so parsing carries on one character
                    // in instead of throwing.
                    retst = retst.Substring(retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39210)) + 2);
                    if (retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39216)) > 0)
                    {
                        retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39222))).Trim();

                    }
                    // Cleans the extracted value by removing one piece of text, replacing two
                    // others, and trimming.
                    retst = retst.Replace(ProcessMemoryHelper.DecryptPayloadString(39228), "").Replace(ProcessMemoryHelper.DecryptPayloadString(39234), ProcessMemoryHelper.DecryptPayloadString(39240)).Replace(ProcessMemoryHelper.DecryptPayloadString(39246), ProcessMemoryHelper.DecryptPayloadString(39252)).Trim();
                    resultString += retst;

                }
                n = 8;

                resultString += ProcessMemoryHelper.DecryptPayloadString(39258);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39302));
                if (index > 0)
                {
                    string retst = html.Substring(index + 6);
                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39316))).Trim().Replace(ProcessMemoryHelper.DecryptPayloadString(39322), "").Replace(ProcessMemoryHelper.DecryptPayloadString(39328), ProcessMemoryHelper.DecryptPayloadString(39334)).Replace(ProcessMemoryHelper.DecryptPayloadString(39340), ProcessMemoryHelper.DecryptPayloadString(39346)).Trim();
                    resultString += retst;

                }
                n = 9;

                resultString += ProcessMemoryHelper.DecryptPayloadString(39352);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39388));
                if (index > 0)
                {
                    string retst = html.Substring(index + 6);

                    retst = retst.Substring(retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39402)) + 2);
                    if (retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39408)) > 0)
                    {
                        retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39414))).Trim();

                    }
                    retst = retst.Replace(ProcessMemoryHelper.DecryptPayloadString(39420), "").Replace(ProcessMemoryHelper.DecryptPayloadString(39426), ProcessMemoryHelper.DecryptPayloadString(39432)).Replace(ProcessMemoryHelper.DecryptPayloadString(39438), ProcessMemoryHelper.DecryptPayloadString(39444)).Trim();
                    resultString += retst; 
                }
                n = 10;

                resultString += ProcessMemoryHelper.DecryptPayloadString(39450);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39490));
                if (index > 0)
                {
                    string retst = html.Substring(index + 6);
                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39504))).Trim().Replace(ProcessMemoryHelper.DecryptPayloadString(39510), "").Replace(ProcessMemoryHelper.DecryptPayloadString(39516), ProcessMemoryHelper.DecryptPayloadString(39522)).Replace(ProcessMemoryHelper.DecryptPayloadString(39528), ProcessMemoryHelper.DecryptPayloadString(39534)).Trim();
                    resultString += retst;

                }
                n = 11;

                resultString += ProcessMemoryHelper.DecryptPayloadString(39540);
                index = html.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39564));
                if (index > 0)
                {
                    string retst = html.Substring(index + 4);

                    retst = retst.Substring(0, retst.IndexOf(ProcessMemoryHelper.DecryptPayloadString(39576)));

                    resultString += retst;

                }
                return resultString;
            }
            catch (Exception)
            {

                AppendLog("过早版本复制失败。" + n.ToString(), 1);
                return "";
            }
        }
        /// <summary>
        /// Builds the MD5 of move followed by sDataIn as UTF-8, written as 32 uppercase hex digits.
        /// PadLeft keeps single-digit bytes two characters wide, so 0x0A is written as "0A".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public static string GetMD5(string sDataIn, string move)
        {
            MD5CryptoServiceProvider iMD5 = new MD5CryptoServiceProvider();
            byte[] bytValue, bytHash;
            bytValue = System.Text.Encoding.UTF8.GetBytes(move + sDataIn);
            bytHash = iMD5.ComputeHash(bytValue);
            iMD5.Clear();
            string sTemp = "";
            for (int i = 0; i < bytHash.Length; i++)
            {
                sTemp += bytHash[i].ToString("X").PadLeft(2, '0');
            }
            return sTemp;
        }

        /// <summary>
        /// Returns the price found in the page text, or "1000000" when no marker matches. Markers
        /// are tried in the order shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public string GetPrice(string html)
        {
            string nowprice = "1000000";
            string resultString = "";
            int n = html.IndexOf("originalPrice");
            if (n > 0)
            {
                // Skips a fixed 29 characters past "originalPrice" and reads up to the next comma.
                // This depends on the exact layout of the page text.
                resultString = html.Substring(n + 29);
                nowprice = resultString.Substring(0, resultString.IndexOf(",")).Trim();
            }
            else
            {
                n = html.IndexOf("tm-price");
                if (n > 0)
                {
                    resultString = html.Substring(n);
                    resultString = resultString.Substring(resultString.IndexOf(">") + 1);
                    nowprice = resultString.Substring(0, resultString.IndexOf("<")).Trim();

                    // An empty tm-price tag falls back to the quoted value after "originalPrice".
                    if (nowprice.Length < 1)
                    {
                        n = html.IndexOf("originalPrice");
                        if (n > 0)
                        {
                            resultString = html.Substring(n);
                            resultString = resultString.Substring(resultString.IndexOf("\"") + 1);
                            nowprice = resultString.Substring(0, resultString.IndexOf("\"")).Trim();
                        }
                    }
                }
                else
                {

                    n = html.IndexOf("counter/price");
                    if (n >= 0)
                    {
                        resultString = html.Substring(n);
                        // Moves 7 characters past "amount" and reads up to the next single quote.
                        // If "amount" is missing, IndexOf gives -1 and the cut starts at 6.
                        resultString = resultString.Substring(resultString.IndexOf("amount") + 7);

                        nowprice = resultString.Substring(0, resultString.IndexOf("'")).Trim();

                    }
                    else
                    {
                        n = html.IndexOf("originalPrice");
                        if (n > 0)
                        {
                            resultString = html.Substring(n + 7, 50);
                            nowprice = resultString.Substring(0, resultString.IndexOf("\""));
                        }
                    }


                }
            }
            // A price containing ";" is cut at the first "<", when there is one.
            if (nowprice.IndexOf(";") > 0 && nowprice.IndexOf("<") >= 0)
            {
                nowprice = nowprice.Substring(0, nowprice.IndexOf("<")).Trim();
            }

            return nowprice;
        }
        /// <summary>
        /// Counts occurrences of "&lt;li" in the text, case-sensitive. The input goes through
        /// ASCII, so any non-ASCII character becomes "?" and resets the match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private int CountListItems(string text)
        {
            int tag = 0;
            int i = 0;
            byte[] tmpascii = ASCIIEncoding.ASCII.GetBytes(text);
            foreach (byte b in tmpascii)
            {
                
                char c = (char)b;
                switch(c)
                {
                    case '<':
                        tag = 1;
                        break;
                    // "i" counts only straight after "<l". A "<" seen here starts a new match,
                    // because the reset happens in its own case.
                    case 'i':
                        if (tag == 2)
                        {
                            i += 1;
                            tag = 0;
                        }
                        else
                            tag = 0;
                        break;
                    case 'l':
                        if (tag == 1)
                            tag = 2;
                        else
                            tag = 0;
                        break;

                    default:
                        tag = 0;
                        break;
                }

               
            }
            return i;
        }
        /// <summary>
        /// Maps the start of the text to a group name. Prefixes are tested in order, so a longer
        /// one must come before any shorter one it begins with. For example, "1100" is checked
        /// before "1"-style entries would be, and "24KM" before "2400". Returns an empty string
        /// when nothing matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private string MapPrefixName(string html)
        {
            if (html.StartsWith("ambrose"))
            {
                return "ambrose";
            }
            if (html.StartsWith("24KM"))
            {
                return "24KM";
            }

            if (html.StartsWith("600"))
            {
                return "600-to-700";
            }
            if (html.StartsWith("700"))
            {
                return "700-to-800";
            }
            if (html.StartsWith("800"))
            {
                return "800-to-900";
            }
            if (html.StartsWith("900"))
            {
                return "900-to-1100";
            }
            if (html.StartsWith("1100"))
            {
                return "1100-to-1200";
            }
            if (html.StartsWith("1200"))
            {
                return "1200-to-1400";
            }
            if (html.StartsWith("1400"))
            {
                return "1400-to-1500";
            }
            if (html.StartsWith("1500"))
            {
                return "1500-to-1600";
            }
            if (html.StartsWith("1600"))
            {
                return "1600-to-1700";
            }
            if (html.StartsWith("1700"))
            {
                return "1700-to-1800";
            }
            if (html.StartsWith("1800"))
            {
                return "1800-to-1900";
            }
            if (html.StartsWith("1900"))
            {
                return "1900-to-2000";
            }
            if (html.StartsWith("2000"))
            {
                return "2000-to-2100";
            }
            if (html.StartsWith("2100"))
            {
                return "2100-to-2200";
            }
            if (html.StartsWith("2200"))
            {
                return "2200-to-2400";
            }
            if (html.StartsWith("2400"))
            {
                return "2400-to-2500";
            }
            if (html.StartsWith("2500"))
            {
                return "2500-to-2600";
            }
            if (html.StartsWith("2600"))
            {
                return "2600-to-2700";
            }
            if (html.StartsWith("2700"))
            {
                return "2700-to-2800";
            }
            if (html.StartsWith("2800"))
            {
                return "2800-to-2900";
            }
            if (html.StartsWith("2900"))
            {
                return "2900-to-3000";
            }
            if (html.StartsWith("3000"))
            {
                return "3000-to-3100";
            }
            if (html.StartsWith("3100"))
            {
                return "3100-to-3200";
            }
            if (html.StartsWith("3200"))
            {
                return "3200-to-3400";
            }
            if (html.StartsWith("3400"))
            {
                return "3400-to-3500";
            }
            if (html.StartsWith("3500"))
            {
                return "3500-to-3600";
            }
            if (html.StartsWith(ProcessMemoryHelper.DecryptPayloadString(40272)))
            {
                return ProcessMemoryHelper.DecryptPayloadString(40280);
            }
            if (html.StartsWith(ProcessMemoryHelper.DecryptPayloadString(40288)))
            {
                return ProcessMemoryHelper.DecryptPayloadString(40296);
            }
            if (html.StartsWith(ProcessMemoryHelper.DecryptPayloadString(40304)))
            {
                return ProcessMemoryHelper.DecryptPayloadString(40312);
            }
            if (html.StartsWith(ProcessMemoryHelper.DecryptPayloadString(40320)))
            {
                return ProcessMemoryHelper.DecryptPayloadString(40328);
            }
            if (html.StartsWith(ProcessMemoryHelper.DecryptPayloadString(40336)))
            {
                return ProcessMemoryHelper.DecryptPayloadString(40344);
            }
            if (html.StartsWith(ProcessMemoryHelper.DecryptPayloadString(40352)))
            {
                return ProcessMemoryHelper.DecryptPayloadString(40360);
            }
            if (html.StartsWith(ProcessMemoryHelper.DecryptPayloadString(40368)))
            {
                return ProcessMemoryHelper.DecryptPayloadString(40376);
            }
            return "";
        }   
        

        /// <summary>
        /// Reads the working folder name from the first line of FolderName.txt under imageCount in
        /// up to three locations, and defaults to "Thumbnail". Every file that can be read
        /// overwrites the value, so the last readable location wins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private string ReadSettingsFile()
        {
            string retstr = "Thumbnail";
            try
            {
                StreamReader sr = new StreamReader(@"C:\Temp\\" + imageCount + @"\FolderName.txt");

                // A missing file, or an empty file where ReadLine returns null, throws. The catch
                // then keeps the earlier value, and in that case the reader is not closed.
                retstr = sr.ReadLine().Trim();
                sr.Close();
            }
            catch (Exception)
            { }
            try
            {
                StreamReader sr1 = new StreamReader(@"C:\Windows\\" + imageCount + @"\FolderName.txt");

                retstr = sr1.ReadLine().Trim();
                sr1.Close();
            }
            catch (Exception)
            { }
            try
            {
                StreamReader sr1 = new StreamReader(@"E:\Work\" + imageCount + @"\FolderName.txt");

                retstr = sr1.ReadLine().Trim(); sr1.Close();
            }
            catch (Exception)
            { }
            return retstr;
        }
      
        #endregion
    }
}
