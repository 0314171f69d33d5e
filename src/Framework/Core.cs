/*
 * Shared plumbing for the page code. VContexts is a string map that reads "" for any missing name.
 * ZZGeneral.Rows turns a QueryRows result into a list of VContexts, with values bound as @p0, @p1
 * and so on through Trans.Parameters. Both it and ZZQLite.Make clear those parameters, so binding
 * and query must run together with no other query between them. Lists of name=value pairs travel
 * as '|'-joined Base64 pieces, written by VContexts.ToString and read by Spliter. Wxf buffers list
 * rows; ZZQLite splits a stored SELECT into columns and appends WHERE clauses.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework
{
	public class LogisticException : Exception
	{
		public string Name { get; }
		public string Logistic { get; }
		public string Refx { get; }

		/// <summary>
		/// Message joins the three parts with spaces; Window shows it as is.
		/// </summary>
		public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}
	}

	/// <summary>
	/// Name to value; a missing name reads "".
	/// </summary>
	public class VContexts
	{
		private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

		public int Count
		{
			get { return _Values.Count; }
		}

		public string this[string name]
		{
			get { return getValue(name); }
			set { setValue(name, value); }
		}

		public string getValue(string name)
		{
			string value;
			return _Values.TryGetValue(name, out value) ? value : "";
		}

		public int getInteger(string name)
		{
			int value;
			// A failed parse leaves 0, so "", "12a" and a missing name all read 0.
			int.TryParse(getValue(name), out value);
			return value;
		}

		public bool getBoolean(string name)
		{
			// Case is ignored, so "yes", "y", "1" and "true" are true; anything else, including
			// "", is false.
			return new[] { "1", "TRUE", "YES", "Y" }.Contains(getValue(name).ToUpperInvariant());
		}

		public void setValue(string name, object value)
		{
			// Invariant culture keeps numbers and dates in one format whatever the server culture;
			// null is stored as "".
			_Values[name] = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
		}

		internal static VContexts Parse(string text)
		{
			Spliter spliter = new Spliter(text);
			spliter.DecodeBase64 = true;
			spliter.Split();
			return spliter.Values;
		}

		/// <summary>
		/// The Base64 of each "name=value", joined by '|': what Parse reads back.
		/// </summary>
		public override string ToString()
		{
			// {A: "1"} gives "QT0x", the Base64 of "A=1". Base64 has no '|', so pieces split
			// cleanly, and '=' inside a value survives because Spliter splits at the first '='. An
			// empty name is dropped when read back.
			return string.Join("|", _Values.Select(v => ZZGeneral.Base64Encoder(v.Key + "=" + v.Value)));
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE { get; set; } = "";
		public string Events { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Sender { get; set; } = "";
		public int Top { get; set; } = 10;
		public VContexts Data { get; set; } = new VContexts();
	}

	public static class ZZTrace
	{
		/// <summary>
		/// Debug writes only while this static flag is true; Error always writes.
		/// </summary>
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string file, string text)
		{
			if (IXLELIN_DEBUG_LOG)
			{
				System.Diagnostics.Trace.WriteLine(file + ": " + text);
			}
		}

		public static void Error(string file, object error)
		{
			System.Diagnostics.Trace.WriteLine(file + ": " + error);
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string Base64Decoder(string text)
		{
			// Convert.FromBase64String throws FormatException on text that is not Base64, so a
			// malformed posted piece fails the parse.
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}

		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"] ?? "";
		}

		public static string XRequest(string name)
		{
			// Outside a request HttpContext.Current is null, and the result is "".
			return HttpContext.Current?.Request[name] ?? "";
		}

		/// <summary>
		/// The rows of sql, whose values are @p0, @p1, ... in args.
		/// </summary>
		internal static List<VContexts> Rows(StreamContext trans, string sql, params object[] args)
		{
			List<VContexts> rows = new List<VContexts>();
			// Each call replaces whatever parameters an earlier query left on trans.
			trans.Parameters.Clear();
			trans.Parameters.AddRange(args);
			QueryRows query = new QueryRows(trans);
			query.CommandText = sql;
			query.Open();
			while (!query.EOF)
			{
				VContexts row = new VContexts();
				for (int i = 0; i < query.Names.Count; i++)
				{
					// When two result columns share a name, the later one wins.
					row.setValue(query.Names[i], query[i]);
				}
				rows.Add(row);
				query.MoveNext();
			}
			query.Close();
			return rows;
		}

		internal static VContexts Row(StreamContext trans, string sql, params object[] args)
		{
			// No rows gives an empty VContexts, so callers read "" or 0 rather than null.
			return Rows(trans, sql, args).FirstOrDefault() ?? new VContexts();
		}
	}

	/// <summary>
	/// Splits text on Separator into pieces, Base64-decodes each when DecodeBase64, and splits each
	/// at its first Separatorb into name and value.
	/// </summary>
	public class Spliter
	{
		private readonly string _Text;

		public char Separator { get; set; } = '|';
		public char Separatorb { get; set; } = '=';
		public bool DecodeBase64 { get; set; }
		public VContexts Values { get; } = new VContexts();

		public Spliter(string text)
		{
			_Text = text ?? "";
		}

		public void Split()
		{
			// RemoveEmptyEntries skips "||" and leading or trailing separators; empty text gives
			// no values.
			foreach (string piece in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
			{
				string pair = DecodeBase64 ? ZZGeneral.Base64Decoder(piece) : piece;
				int at = pair.IndexOf(Separatorb);
				// A pair with no separator, or one that starts with it, is dropped; a repeated
				// name keeps its last value.
				if (at > 0)
				{
					Values.setValue(pair.Substring(0, at), pair.Substring(at + 1));
				}
			}
		}

		public string this[string name]
		{
			get { return Values.getValue(name); }
		}
	}

	/// <summary>
	/// The rows of a list: the declared columns, then rows of name to value with their PK_DATA.
	/// </summary>
	public class Wxf
	{
		/// <summary>
		/// Update appends this same instance, so AddNew must run before each next row, or the
		/// earlier row would be changed and added twice.
		/// </summary>
		private VContexts _Row = new VContexts();

		public List<string> Columns { get; } = new List<string>();
		public List<VContexts> Rows { get; } = new List<VContexts>();
		public string PK_DATA { get; set; } = "";

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping objMapping)
		{
			Columns.Add(objMapping.Name);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new VContexts();
			PK_DATA = "";
		}

		public object this[string name]
		{
			get { return _Row.getValue(name); }
			set { _Row.setValue(name, value); }
		}

		public void Update()
		{
			// PK_DATA is stored in the row but not in Columns, so WebCellsPanel.Render reads it
			// without showing it.
			_Row.setValue("PK_DATA", PK_DATA);
			Rows.Add(_Row);
		}
	}

	/// <summary>
	/// A list query: the columns of its SELECT list, and WHERE clauses added to it.
	/// </summary>
	public class ZZQLite
	{
		private readonly string _SQL_TEXT;
		private readonly List<Condition> _Clauses = new List<Condition>();

		public StreamContext Trans { get; set; }
		public int Restrict { get; set; }
		public string SQLStatement { get; set; } = "";
		public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();

		public ZZQLite(string sqlText)
		{
			_SQL_TEXT = sqlText;
			int from = sqlText.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
			// The SELECT list is taken from offset 6 up to " FROM ". "SELECT A.X, B.Y FROM A JOIN
			// B" maps (A, X) and (B, Y); an unqualified "X" gets table X too. Text without " FROM
			// " makes Substring throw.
			foreach (string column in sqlText.Substring(6, from - 6).Split(','))
			{
				string[] names = column.Trim().Split('.');
				AttributeMappings.Add(new AttributeMapping { TableName = names[0], ColumnName = names[names.Length - 1], Name = names[names.Length - 1] });
			}
		}

		/// <summary>
		/// kind "": columns LIKE %text%; "ZZLOOKUP_ANY_COLUMN": any column of the ';' list. Nothing
		/// when columns or text is empty.
		/// </summary>
		public void AddXWhereClause(string kind, string columns, string text)
		{
			if (columns == "" || text == "")
			{
				return;
			}
			Condition clause = new Condition();
			if (kind == "ZZLOOKUP_ANY_COLUMN")
			{
				foreach (string column in columns.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					clause.NewCondition().Expression(column, text);
				}
			}
			else
			{
				clause.Expression(columns, text);
			}
			_Clauses.Add(clause);
		}

		/// <summary>
		/// Leaves the values of the WHERE clauses on Trans for the QueryRows that runs SQLStatement.
		/// </summary>
		public void Make()
		{
			Trans.Parameters.Clear();
			// ToSql puts each clause's values into Trans.Parameters; clauses that yield "" are
			// dropped. The rest are joined with AND and appended after the whole stored text,
			// followed by LIMIT when Restrict is positive.
			List<string> where = _Clauses.Select(c => c.ToSql(Trans.Parameters)).Where(s => s != "").ToList();
			SQLStatement = _SQL_TEXT + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "") + (Restrict > 0 ? " LIMIT " + Restrict : "");
		}
	}

	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public int Restrict { get; set; }
		public ZZQLite oZZQLite { get; set; }

		public void Process(string usqlCode)
		{
			// An unknown USQL_CODE yields an empty SQL_TEXT, which the ZZQLite constructor cannot
			// split.
			oZZQLite = new ZZQLite(ZZGeneral.Row(Trans, "SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", usqlCode).getValue("SQL_TEXT"));
			oZZQLite.Trans = Trans;
			oZZQLite.Restrict = Restrict;
		}
	}

	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT { get; set; }

		public void getDefault(string table, string column)
		{
			PK_COLUMN_BIT = ZZGeneral.Rows(Trans, "SELECT name FROM pragma_table_info(@p0) WHERE name = @p1 AND pk > 0", table, column).Count > 0;
		}
	}

	public class ZZCaptions
	{
		private List<VContexts> _Captions = new List<VContexts>();

		public string DbName { get; set; } = "";

		public void LoadCaption()
		{
			// Loads every caption once into memory on its own StreamContext; before this runs,
			// Caption returns the label id.
			_Captions = ZZGeneral.Rows(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION");
		}

		public string Caption(string uid, string labelId)
		{
			VContexts caption = _Captions.FirstOrDefault(c => c.getValue("UID_CODE") == uid && c.getValue("LABEL_ID") == labelId);
			return caption == null ? labelId : caption.getValue("CAPTION");
		}
	}

	/// <summary>
	/// The signed-in sessions: each ZZLIVE row, by its LIVE_BLOCK.
	/// </summary>
	public class XLiveManagement
	{
		/// <summary>
		/// One instance is shared by all requests, so its DbName is shared too; each indexer read
		/// queries ZZLIVE afresh.
		/// </summary>
		private static readonly XLiveManagement _Instance = new XLiveManagement();

		public string DbName { get; set; } = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string block]
		{
			get { return ZZGeneral.Row(new StreamContext(DbName), "SELECT * FROM ZZLIVE WHERE LIVE_BLOCK = @p0", block); }
		}
	}

	public class XOption : BLogic
	{
		public string UID_CODE { get; set; } = "";
	}

	public class XDepend : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public List<VContexts> Depends { get; set; } = new List<VContexts>();

		public void Process()
		{
			Depends = ZZGeneral.Rows(Trans, "SELECT FIELD_NAME, DEPEND_NAME FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
		}
	}

	public class ZZCDF : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public List<VContexts> ZZCDFS { get; set; } = new List<VContexts>();

		public void Process()
		{
			// ORDINAL gives the rows a stable order for the callers.
			ZZCDFS = ZZGeneral.Rows(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}
}
