/*
 * Main-form methods for database records, web pages and page links, with every query, URL, token
 * and file name supplied by ProcessMemoryHelper.DecryptPayloadString by offset. ApplyRecordUpdates
 * reads rows through one DataBase object and runs one built statement per row through a second.
 * DownloadPages2 fetches one page per row and files it under the program folder according to what
 * the page contains. LocalizeLinks replaces selected links in page text with references to files
 * fetched by DownloadImageFile; StripSections cuts marked spans out of text. Progress and errors
 * go to AppendLog.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using System.IO;
using System.Net;

using System.Data.OleDb;
using System.Web.Security;
using System.Web;


using MemoryAccess;

namespace CopyPP
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each row read through readDb becomes one statement run on Base, so statements run in
        /// reader order.
        /// </summary>
        private void ApplyRecordUpdates()
        {
            DataBase Base = new DataBase();
            OleDbCommand SqlCom = new OleDbCommand();
            DataBase readDb = new DataBase();
            OleDbCommand readCmd = new OleDbCommand(ProcessMemoryHelper.DecryptPayloadString(14356));
            // The first command runs as a non-query before readDb.Open() is called, and the same
            // command object is then reused with new text for the reader.
            readDb.ExecuteCmdNonQuery(readCmd);
            readCmd.CommandText = ProcessMemoryHelper.DecryptPayloadString(14448);
            readDb.Open();
            OleDbDataReader reader = readDb.ExecuteCmd4Reader(readCmd);
            while (reader.Read())
            {
                // GetString refuses NULL and non-text values with InvalidCastException, so all
                // four columns must hold text or the exception ends the loop.
                string uname = reader.GetString(0);
                string shopname = reader.GetString(1);
                string doMain = reader.GetString(2);
                string url = reader.GetString(3);
                string quote = ProcessMemoryHelper.DecryptPayloadString(14634);
                string escapedQuote = ProcessMemoryHelper.DecryptPayloadString(14642);
                // Each field has every quote replaced by escapedQuote before it is spliced between
                // fixed pieces; the statement is plain concatenation, with no parameters.
                SqlCom.CommandText = ProcessMemoryHelper.DecryptPayloadString(14576) + url.Replace(quote, escapedQuote)
                    + ProcessMemoryHelper.DecryptPayloadString(14650) + uname.Replace(quote, escapedQuote)
                    + ProcessMemoryHelper.DecryptPayloadString(14680) + shopname.Replace(quote, escapedQuote)
                    + ProcessMemoryHelper.DecryptPayloadString(14706) + doMain.Replace(quote, escapedQuote)
                    + ProcessMemoryHelper.DecryptPayloadString(14732);
                Base.ExecuteCmdNonQuery(SqlCom);
            }
            reader.Close();
            readDb.Close();
        }

        /// <summary>
        /// Removes every span that starts at marker and ends one character after the start of the
        /// closing token, searching again from the beginning of text after each cut. With a
        /// one-character closing token E, "abMxEcd" gives start 2, rest "MxEcd", end 2, and text
        /// becomes "ab" + "cd". A marker with no closing token after it stops the loop and is kept,
        /// along with everything after it.
        /// </summary>
        private string StripSections(string text, string marker)
        {
            for (int start = text.IndexOf(marker); start >= 0; start = text.IndexOf(marker))
            {
                string before = text.Substring(0, start);
                string rest = text.Substring(start);
                int end = rest.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14738));
                if (end < 0)
                {
                    break;
                }
                text = before + rest.Substring(end + 1);
            }
            return text;
        }

        /// <summary>
        /// The designer's components container is released only on an explicit dispose, then the
        /// base Form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Walks content from one start token to the next, copying the text between links to output
        /// unchanged and putting a downloaded file reference in place of each selected link. It
        /// returns output plus the content not yet consumed, even when an exception stops the walk,
        /// so unprocessed text is kept.
        /// </summary>
        private string LocalizeLinks(string localDir, string content, string pageUrl)
        {
            // step records the last stage reached; the outer catch puts it at the front of the
            // logged message, so 9000 means the failure came before the first link was cut out.
            int step = 9000;
            string result;
            string output = "";
            try
            {
                string link = "";
                // The first search and the later searches use different payload offsets. After
                // each pass content drops link.Length characters, so it always starts just past
                // the text that was copied or replaced.
                for (int pos = content.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14744)); pos >= 0; content = content.Substring(link.Length), pos = content.IndexOf(ProcessMemoryHelper.DecryptPayloadString(15172)))
                {
                    step = 9001;
                    output += content.Substring(0, pos);

                    step = 9002;
                    content = content.Substring(pos);

                    step = 9003;
                    int endPos = content.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14762));
                    link = "";

                    // The tests use > 0, so an end token at the very start counts as absent and
                    // the next token, then the whole remainder, is tried. With no end token the
                    // link runs to the end of content, and the loop ends after it.
                    if (endPos > 0)
                    {
                        link = content.Substring(0, endPos);
                    }
                    else
                    {
                        endPos = content.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14768));

                        if (endPos > 0)
                        {
                            link = content.Substring(0, endPos);
                        }
                        else
                        {
                            link = content.Substring(0);
                        }
                    }

                    step = 9004;
                    string lowerLink = link.ToLower();
                    // A link is a candidate only if its lowercase form contains one of seven
                    // payload strings after its first character; a match at index 0 is ignored.
                    if (lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14774)) > 0 ||
                        lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14814)) > 0 ||
                        lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14846)) > 0 ||
                        lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14860)) > 0 ||
                        lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14874)) > 0 ||
                        lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14886)) > 0 ||
                        lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14898)) > 0)
                    {
                        // alwaysConvertCheck converts every candidate; otherwise
                        // convertOnMatchCheck converts only those that also contain one of two
                        // further strings.
                        if (alwaysConvertCheck.Checked || (convertOnMatchCheck.Checked && (lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14910)) > 0 ||
                                                    lowerLink.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14940)) > 0)))
                        {
                            int cutPos = link.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14964));
                            if (cutPos > 0)
                            {
                                // Shortening link also shortens how far content advances, so the
                                // cut-off tail stays in content and is copied out as plain text on
                                // the next search.
                                link = link.Substring(0, cutPos);
                            }

                            // extension starts at the last separator token in link. If that token
                            // is absent, LastIndexOf gives -1, Substring throws, and the outer
                            // catch ends the walk at step 9004.
                            string extension = link.Substring(link.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(14970)));

                            int extEnd = extension.IndexOf(ProcessMemoryHelper.DecryptPayloadString(14976));
                            if (extEnd > 0)
                            {
                                extension = extension.Substring(0, extEnd);
                            }

                            if (extension.ToLower().StartsWith(ProcessMemoryHelper.DecryptPayloadString(14982)))
                            {
                                extension = ProcessMemoryHelper.DecryptPayloadString(14994);
                            }
                            // Any extension longer than four characters, counted from the
                            // separator token, is replaced by a fixed one.
                            if (extension.Length > 4)
                            {
                                extension = ProcessMemoryHelper.DecryptPayloadString(15006);
                            }

                            string localPath = localDir + ProcessMemoryHelper.DecryptPayloadString(15018) + GetMD5(link, System.DateTime.Now.Ticks.ToString()) + extension;
                            try
                            {
                                AppendLog(ProcessMemoryHelper.DecryptPayloadString(15024) + link, 1);
                                string downloaded = DownloadImageFile(link, localPath, pageUrl);

                                AppendLog(ProcessMemoryHelper.DecryptPayloadString(15122), 1);

                                // A result of one character or less writes nothing, so the link is
                                // dropped from output; output is never null here, so the ?? leaves
                                // it unchanged.
                                if (downloaded.Length > 1)
                                {
                                    output = output + ProcessMemoryHelper.DecryptPayloadString(15140) + downloaded.Replace(ProcessMemoryHelper.DecryptPayloadString(15160), ProcessMemoryHelper.DecryptPayloadString(15166));
                                }
                                else
                                {
                                    output = output ?? "";
                                }

                                // continue skips the append below, but the loop's advance over
                                // link still runs.
                                continue;
                            }
                            catch (System.Exception)
                            {
                                // A failed download logs the bare link and drops it from output,
                                // again skipping the append below.
                                AppendLog(link, 1);
                                continue;
                            }
                        }
                    }

                    // Links that are not candidates, or are not selected by the check boxes, are
                    // kept as they were.
                    output += link;
                }

                result = output + content;
            }
            catch (System.Exception e)
            {
                AppendLog(step.ToString() + ProcessMemoryHelper.DecryptPayloadString(15190) + e.Message, 1);
                result = output + content;
            }
            return result;
        }

        /// <summary>
        /// For each row of key and doMain, fetches one page built around key, reads it whole as
        /// UTF-8 and files it by content. The first match appends a key and doMain line to a shared
        /// file; the second match and the fallback each overwrite a file named from key. Requests
        /// run one at a time while the reader stays open, and a request that throws ends the
        /// method, leaving the remaining rows unread.
        /// </summary>
        private void DownloadPages2()
        {
            DataBase Base = new DataBase();
            OleDbCommand SqlCom = new OleDbCommand(ProcessMemoryHelper.DecryptPayloadString(15212));
            Base.Open();
            OleDbDataReader reader = Base.ExecuteCmd4Reader(SqlCom);
            while (reader.Read())
            {
                string key = reader.GetString(0);
                string doMain = reader.GetString(1);
                HttpWebRequest web = (HttpWebRequest)WebRequest.Create(ProcessMemoryHelper.DecryptPayloadString(15298) + key + ProcessMemoryHelper.DecryptPayloadString(15422));
                HttpWebResponse response = (HttpWebResponse)web.GetResponse();
                StreamReader pageReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8);
                string page = pageReader.ReadToEnd();
                pageReader.Close();
                response.Close();
                if (page.IndexOf(ProcessMemoryHelper.DecryptPayloadString(15482)) >= 0)
                {
                    // true appends, so repeated runs add lines; the other two branches pass false
                    // and overwrite that key's file.
                    StreamWriter writer = new StreamWriter(System.Windows.Forms.Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(15508), true, System.Text.Encoding.UTF8);
                    writer.WriteLine(key + ProcessMemoryHelper.DecryptPayloadString(15530) + doMain);
                    writer.Close();
                    AppendLog(ProcessMemoryHelper.DecryptPayloadString(15536) + key + ProcessMemoryHelper.DecryptPayloadString(15554) + doMain + ProcessMemoryHelper.DecryptPayloadString(15560), 1);
                }
                else if (page.IndexOf(ProcessMemoryHelper.DecryptPayloadString(15574)) >= 0)
                {
                    StreamWriter writer = new StreamWriter(System.Windows.Forms.Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(15622) + key + ProcessMemoryHelper.DecryptPayloadString(15638), false, System.Text.Encoding.UTF8);
                    writer.WriteLine(page);
                    writer.Close();
                    AppendLog(ProcessMemoryHelper.DecryptPayloadString(15650) + key + ProcessMemoryHelper.DecryptPayloadString(15668) + doMain + ProcessMemoryHelper.DecryptPayloadString(15674), 1);
                }
                else
                {
                    StreamWriter writer = new StreamWriter(System.Windows.Forms.Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(15688) + key + ProcessMemoryHelper.DecryptPayloadString(15704), false, System.Text.Encoding.UTF8);
                    writer.WriteLine(page);
                    writer.Close();
                    AppendLog(ProcessMemoryHelper.DecryptPayloadString(15716) + key + ProcessMemoryHelper.DecryptPayloadString(15734) + doMain + ProcessMemoryHelper.DecryptPayloadString(15740), 1);
                }
            }
            reader.Close();
            Base.Close();
            // Logged once, after every row has been handled.
            AppendLog(ProcessMemoryHelper.DecryptPayloadString(15796), 1);
        }

        /// <summary>
        /// Application.Exit closes the message loops, and Environment.Exit(0) then ends the process
        /// with code 0 even if other foreground threads are still running.
        /// </summary>
        public void ExitApp()
        {
            System.Windows.Forms.Application.ExitThread();
            System.Windows.Forms.Application.Exit();
            System.Environment.Exit(0);
        }
    }
}
