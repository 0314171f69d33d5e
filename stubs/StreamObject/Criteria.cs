// Stand-in for the Dot.StreamObject data layer, which cannot be had: criteria, conditions and raw row
// reading over SQLite, with only the members this program calls. Every value goes in as a parameter.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dot.StreamObject
{
	public class CriteriaRetrieve
	{
		private readonly Condition _Condition = new Condition();

		public Type EntityType { get; }
		public int Top { get; set; }
		internal List<string> Orders { get; } = new List<string>();

		public CriteriaRetrieve(Type entityType)
		{
			EntityType = entityType;
		}

		public Condition NewCondition()
		{
			return _Condition;
		}

		public void OrderBy(string column, bool ascending)
		{
			Orders.Add(StreamContext.Quote(column) + (ascending ? " ASC" : " DESC"));
		}
	}

	/// <summary>
	/// Terms are ANDed; the child conditions are ORed among themselves and that group is ANDed with
	/// the terms.
	/// </summary>
	public class Condition
	{
		private readonly List<KeyValuePair<string, object>> _Terms = new List<KeyValuePair<string, object>>();
		private readonly List<Condition> _Children = new List<Condition>();

		private void Add(string column, string op, object value)
		{
			_Terms.Add(new KeyValuePair<string, object>(StreamContext.Quote(column) + op, value));
		}

		public void Equals(string column, object value)
		{
			Add(column, " = ", value);
		}

		public void GreaterThan(string column, object value)
		{
			Add(column, " > ", value);
		}

		public void LessThan(string column, object value)
		{
			Add(column, " < ", value);
		}

		public void Expression(string column, string text)
		{
			if (column != "")
			{
				Add(column, " LIKE ", "%" + text + "%");
			}
		}

		public Condition NewCondition()
		{
			Condition child = new Condition();
			_Children.Add(child);
			return child;
		}

		/// <summary>
		/// The WHERE text of this condition ("" when it has nothing); values are appended to
		/// parameters and named @p plus their index there.
		/// </summary>
		public string ToSql(List<object> parameters)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, object> term in _Terms)
			{
				parts.Add(term.Key + "@p" + parameters.Count);
				parameters.Add(term.Value);
			}
			List<string> children = _Children.Select(c => c.ToSql(parameters)).Where(s => s != "").ToList();
			if (children.Count > 0)
			{
				parts.Add("(" + string.Join(" OR ", children.Select(s => "(" + s + ")")) + ")");
			}
			return string.Join(" AND ", parts);
		}
	}

	/// <summary>
	/// Reads the rows of CommandText, binding the Parameters left on the context.
	/// </summary>
	public class QueryRows
	{
		private readonly StreamContext _Context;
		private IDataReader _Reader;
		private int _Count;

		public string CommandText { get; set; } = "";
		public int Top { get; set; }
		public bool EOF { get; private set; } = true;
		public List<string> Names { get; } = new List<string>();

		public QueryRows(StreamContext context)
		{
			_Context = context;
		}

		public void Open()
		{
			_Reader = _Context.Reader(CommandText, _Context.Parameters.ToList());
			_Context.Parameters.Clear();
			Names.AddRange(Enumerable.Range(0, _Reader.FieldCount).Select(_Reader.GetName));
			_Count = 0;
			EOF = !_Reader.Read();
		}

		public object this[int index]
		{
			get { return _Reader.IsDBNull(index) ? "" : _Reader.GetValue(index); }
		}

		public void MoveNext()
		{
			_Count++;
			EOF = (Top > 0 && _Count >= Top) || !_Reader.Read();
		}

		public void Close()
		{
			_Reader?.Dispose();
		}
	}
}
