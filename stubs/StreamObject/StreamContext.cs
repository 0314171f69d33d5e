// Stand-in for the Dot.StreamObject data layer, which cannot be had: a small working replacement over
// SQLite (Mono.Data.Sqlite) with only the members this program calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; } = "";
		public string ColumnName { get; set; } = "";
		public string Name { get; set; } = "";
	}

	public class EntityObject
	{
		public bool Verified { get; set; }
	}

	/// <summary>
	/// A connection to the database named in the config file. Writeable keeps one connection and
	/// transaction until Commit, RollBack or Close; otherwise every call opens its own connection.
	/// </summary>
	public class StreamContext
	{
		private readonly string _ConnectionString;
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;

		public bool Writeable { get; set; }

		/// <summary>
		/// Values for @p0, @p1, ... of the next QueryRows.Open on this context.
		/// </summary>
		public List<object> Parameters { get; } = new List<object>();

		public StreamContext(string dbName)
		{
			_ConnectionString = ConfigurationManager.ConnectionStrings[dbName].ConnectionString;
		}

		internal SqliteCommand Command(string sql, IList<object> args)
		{
			SqliteConnection connection = _Connection;
			if (connection == null)
			{
				connection = new SqliteConnection(_ConnectionString);
				connection.Open();
				if (Writeable)
				{
					_Connection = connection;
				}
			}
			if (Writeable && _Transaction == null)
			{
				_Transaction = connection.BeginTransaction();
			}
			SqliteCommand command = new SqliteCommand(sql, connection, _Transaction);
			for (int i = 0; i < args.Count; i++)
			{
				object value = args[i];
				if (value is bool)
				{
					value = (bool)value ? 1 : 0;
				}
				else if (value is DateTime)
				{
					value = (DateTime)value == DateTime.MinValue ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
				}
				command.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
			}
			return command;
		}

		internal IDataReader Reader(string sql, IList<object> args)
		{
			return Command(sql, args).ExecuteReader(Writeable ? CommandBehavior.Default : CommandBehavior.CloseConnection);
		}

		private void Execute(string sql, IList<object> args)
		{
			using (SqliteCommand command = Command(sql, args))
			{
				command.ExecuteNonQuery();
				if (!Writeable)
				{
					command.Connection.Close();
				}
			}
		}

		private static List<KeyValuePair<PropertyInfo, AttributeMapping>> Mappings(Type type)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings = type.GetProperties()
				.Select(p => new KeyValuePair<PropertyInfo, AttributeMapping>(p, p.GetCustomAttribute<AttributeMapping>()))
				.Where(m => m.Value != null).ToList();
			return mappings.Where(m => m.Value.TableName == mappings[0].Value.TableName).ToList();
		}

		internal static string Quote(string name)
		{
			return string.Join(".", name.Split('.').Select(part => "\"" + part.Replace("\"", "\"\"") + "\""));
		}

		private List<string> Keys(string table)
		{
			List<string> keys = new List<string>();
			using (IDataReader reader = Reader("PRAGMA table_info(" + Quote(table) + ")", new object[0]))
			{
				while (reader.Read())
				{
					if (Convert.ToInt32(reader["pk"]) > 0)
					{
						keys.Add(Convert.ToString(reader["name"]));
					}
				}
			}
			return keys;
		}

		private List<EntityObject> Load(Type type, string where, List<object> args, string tail)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings = Mappings(type);
			List<EntityObject> entitys = new List<EntityObject>();
			string sql = "SELECT * FROM " + Quote(mappings[0].Value.TableName) + (where == "" ? "" : " WHERE " + where) + tail;
			using (IDataReader reader = Reader(sql, args))
			{
				List<string> columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
				while (reader.Read())
				{
					EntityObject entity = (EntityObject)Activator.CreateInstance(type);
					foreach (KeyValuePair<PropertyInfo, AttributeMapping> mapping in mappings)
					{
						int column = columns.FindIndex(c => string.Equals(c, mapping.Value.ColumnName, StringComparison.OrdinalIgnoreCase));
						if (column >= 0 && !reader.IsDBNull(column))
						{
							mapping.Key.SetValue(entity, Convert.ChangeType(reader.GetValue(column), mapping.Key.PropertyType, CultureInfo.InvariantCulture));
						}
					}
					entity.Verified = true;
					entitys.Add(entity);
				}
			}
			return entitys;
		}

		private string KeyWhere(EntityObject entity, List<object> args)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings = Mappings(entity.GetType());
			List<string> terms = new List<string>();
			foreach (string key in Keys(mappings[0].Value.TableName))
			{
				terms.Add(Quote(key) + " = @p" + args.Count);
				args.Add(mappings.First(m => string.Equals(m.Value.ColumnName, key, StringComparison.OrdinalIgnoreCase)).Key.GetValue(entity));
			}
			return string.Join(" AND ", terms);
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			List<object> args = new List<object>();
			string where = criteria.NewCondition().ToSql(args);
			string tail = criteria.Orders.Count == 0 ? "" : " ORDER BY " + string.Join(", ", criteria.Orders);
			return Load(criteria.EntityType, where, args, tail + (criteria.Top > 0 ? " LIMIT " + criteria.Top : ""));
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			return RetrieveEntitys(criteria).Cast<T>().ToList();
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			return RetrieveEntitys(criteria).FirstOrDefault();
		}

		public void RetrieveEntity(EntityObject entity)
		{
			List<object> args = new List<object>();
			EntityObject found = Load(entity.GetType(), KeyWhere(entity, args), args, "").FirstOrDefault();
			if (found != null)
			{
				foreach (KeyValuePair<PropertyInfo, AttributeMapping> mapping in Mappings(entity.GetType()))
				{
					mapping.Key.SetValue(entity, mapping.Key.GetValue(found));
				}
			}
			entity.Verified = found != null;
		}

		public void SaveChanges(EntityObject entity)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings = Mappings(entity.GetType());
			List<object> args = mappings.Select(m => m.Key.GetValue(entity)).ToList();
			string table = Quote(mappings[0].Value.TableName);
			if (entity.Verified)
			{
				string sets = string.Join(", ", mappings.Select((m, i) => Quote(m.Value.ColumnName) + " = @p" + i));
				Execute("UPDATE " + table + " SET " + sets + " WHERE " + KeyWhere(entity, args), args);
			}
			else
			{
				string columns = string.Join(", ", mappings.Select(m => Quote(m.Value.ColumnName)));
				string values = string.Join(", ", mappings.Select((m, i) => "@p" + i));
				Execute("INSERT INTO " + table + " (" + columns + ") VALUES (" + values + ")", args);
			}
			entity.Verified = true;
		}

		public void DeleteEntity(EntityObject entity)
		{
			List<object> args = new List<object>();
			Execute("DELETE FROM " + Quote(Mappings(entity.GetType())[0].Value.TableName) + " WHERE " + KeyWhere(entity, args), args);
		}

		public void Commit()
		{
			_Transaction?.Commit();
			_Transaction = null;
		}

		public void RollBack()
		{
			_Transaction?.Rollback();
			_Transaction = null;
		}

		public void Close()
		{
			RollBack();
			_Connection?.Close();
			_Connection = null;
		}
	}
}
