// Stand-in for the Access (Jet) engine behind System.Data.OleDb, whose Mono build throws
// NotImplementedException from every member. Only the members that the program calls are here.
// The work is handed to SQLite through Mono.Data.Sqlite: the Data Source of the connection string
// names an SQLite file, made from schema.sql beside it the first time it is opened, and the Jet
// flavour of the program's SQL (delete * from, NOW(), getdate(), CONVERT, INSTR(s, t, -1), LIKE
// with [...] classes) is rewritten or given as SQLite functions.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        BigInt = 20
    }

    public class OleDbParameter
    {
        public string ParameterName;
        public OleDbType OleDbType;
        public object Value;
    }

    public class OleDbParameterCollection
    {
        internal List<OleDbParameter> items = new List<OleDbParameter>();

        public OleDbParameter Add(string name, OleDbType type)
        {
            OleDbParameter p = new OleDbParameter();
            p.ParameterName = name;
            p.OleDbType = type;
            items.Add(p);
            return p;
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            OleDbParameter p = new OleDbParameter();
            p.ParameterName = name;
            p.Value = value;
            items.Add(p);
            return p;
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public class OleDbConnection
    {
        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(JetNow));
            SqliteFunction.RegisterFunction(typeof(JetGetDate));
            SqliteFunction.RegisterFunction(typeof(JetConvert));
            SqliteFunction.RegisterFunction(typeof(JetInstrFromEnd));
            SqliteFunction.RegisterFunction(typeof(JetLike));
        }

        private static readonly object createLock = new object();
        internal SqliteConnection inner;
        private string file;

        public OleDbConnection(string connectionString)
        {
            // Only Data Source is read; Provider and every other key are ignored, and a string
            // with no Data Source leaves file empty. The real OleDbConnection refuses a connection
            // string that names no Provider.
            Match m = Regex.Match(connectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase);
            file = m.Groups[1].Value;
            inner = new SqliteConnection("Data Source=" + file + ";Version=3;Journal Mode=WAL;Default Timeout=30");
        }

        public ConnectionState State
        {
            get { return inner.State; }
        }

        public void Open()
        {
            lock (createLock)
            {
                if (!File.Exists(file))
                {
                    string schema = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), "schema.sql"));
                    inner.Open();
                    using (SqliteCommand cmd = new SqliteCommand(schema, inner))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    return;
                }
            }
            inner.Open();
        }

        public void Close()
        {
            inner.Close();
        }
    }

    public class OleDbCommand
    {
        public string CommandText;
        public OleDbConnection Connection;
        public OleDbParameterCollection Parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText)
        {
            CommandText = commandText;
        }

        // Jet binds '?' by position whatever the parameter names say, so the names are dropped.
        internal SqliteCommand ToSqlite()
        {
            string sql = Regex.Replace(CommandText, @"\bdelete\s+\*\s+from\b", "delete from", RegexOptions.IgnoreCase);
            SqliteCommand cmd = new SqliteCommand(sql, Connection.inner);
            // The OleDbType given to Add is ignored as well, so each value is bound with its own
            // .NET type, whereas the real provider converts it to the declared type.
            foreach (OleDbParameter p in Parameters.items)
            {
                SqliteParameter sp = new SqliteParameter();
                sp.Value = p.Value ?? DBNull.Value;
                cmd.Parameters.Add(sp);
            }
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = ToSqlite())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ToSqlite().ExecuteReader());
        }
    }

    public class OleDbDataReader
    {
        private SqliteDataReader inner;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            inner = reader;
        }

        public bool Read()
        {
            return inner.Read();
        }

        // Like Jet's, a NULL or a value that is not text is refused.
        public string GetString(int i)
        {
            object value = inner.GetValue(i);
            if (!(value is string))
            {
                throw new InvalidCastException("指定的转换无效。列 " + i + " 不是文本。");
            }
            return (string)value;
        }

        /// <summary>
        /// Convert.ToInt32 accepts text such as "12" or a long value, whereas the real GetInt32
        /// throws InvalidCastException unless the column already holds a 32-bit integer.
        /// </summary>
        public int GetInt32(int i)
        {
            return Convert.ToInt32(inner.GetValue(i));
        }

        public void Close()
        {
            inner.Close();
        }
    }

    public class OleDbDataAdapter
    {
        private OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            command = selectCommand;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (SqliteCommand cmd = command.ToSqlite())
            {
                return new SqliteDataAdapter(cmd).Fill(dataSet, srcTable);
            }
        }
    }

    [SqliteFunction(Name = "now", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class JetNow : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class JetGetDate : JetNow
    {
    }

    // CONVERT(x, 'Integer', 'Integer'): the leading digits of x as a whole number.
    [SqliteFunction(Name = "convert", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class JetConvert : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            Match m = Regex.Match(Convert.ToString(args[0]).Trim(), "^-?[0-9]+");
            return m.Success ? (object)long.Parse(m.Value) : 0L;
        }
    }

    // INSTR(s, t, -1): the 1-based place of the last t in s, 0 when there is none.
    [SqliteFunction(Name = "instr", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class JetInstrFromEnd : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull || args[1] is DBNull)
            {
                return DBNull.Value;
            }
            string s = Convert.ToString(args[0]);
            string t = Convert.ToString(args[1]);
            return (long)(s.LastIndexOf(t, StringComparison.Ordinal) + 1);
        }
    }

    // Access LIKE: % any run, _ one character, [abc] one of a class, [!abc] none of it; no case.
    [SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class JetLike : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull || args[1] is DBNull)
            {
                return DBNull.Value;
            }
            string pattern = Convert.ToString(args[0]);
            System.Text.StringBuilder re = new System.Text.StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                int close = c == '[' ? pattern.IndexOf(']', i + 1) : -1;
                if (c == '%') re.Append(".*");
                else if (c == '_') re.Append('.');
                else if (close > i)
                {
                    string set = pattern.Substring(i + 1, close - i - 1);
                    bool negate = set.StartsWith("!");
                    re.Append(negate ? "[^" : "[").Append(Regex.Escape(negate ? set.Substring(1) : set).Replace("]", "\\]")).Append(']');
                    i = close;
                }
                else re.Append(Regex.Escape(c.ToString()));
            }
            re.Append('$');
            return Regex.IsMatch(Convert.ToString(args[1]), re.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline) ? 1L : 0L;
        }
    }
}
