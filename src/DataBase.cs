/*
 * Wraps one OLE DB connection to the Jet file CopyPP.db in the program's startup folder, opened
 * with the given password. ExecuteCmdNonQuery opens the connection when needed and closes it only
 * if it did the opening. ExecuteCmd4Reader expects the caller to call Open first and to close both
 * reader and connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;

namespace CopyPP
{
    /// <summary>
    /// 数据库操作类：程序目录下的数据库文件
    /// </summary>
    public class DataBase
    {
        private OleDbConnection conn;

        public DataBase() : this("")
        {
        }

        /// <param name="password">数据库密码</param>
        public DataBase(string password)
        {
            // Only the connection object is built here; the database file is not touched until
            // Open.
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(Application.StartupPath, "CopyPP.db") + ";Jet OLEDB:Database Password=" + password);
        }

        public void Open()
        {
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
        }

        public void Close()
        {
            conn.Close();
        }

        /// <summary>
        /// 执行命令，未打开时自行打开并关闭
        /// </summary>
        public int ExecuteCmdNonQuery(OleDbCommand cmd)
        {
            // Records whether the connection was closed before this call, so a connection a caller
            // opened stays open afterwards.
            bool opened = conn.State != ConnectionState.Open;
            Open();
            cmd.Connection = conn;
            try
            {
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (opened)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// 在已打开的连接上读取
        /// </summary>
        public OleDbDataReader ExecuteCmd4Reader(OleDbCommand cmd)
        {
            // ExecuteReader throws on a closed connection, so callers must call Open before this.
            cmd.Connection = conn;
            return cmd.ExecuteReader();
        }

        public DataSet ExecuteCmd4DataSet(OleDbCommand cmd, string table)
        {
            cmd.Connection = conn;
            DataSet ds = new DataSet();
            new OleDbDataAdapter(cmd).Fill(ds, table);
            return ds;
        }
    }
}
