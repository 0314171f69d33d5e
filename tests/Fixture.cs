using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Dot.StreamObject;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
	/// <summary>
	/// Runs in an ASP.NET application domain over site/: web/web.config, with the program in site/bin.
	/// </summary>
	public class Site : MarshalByRefObject
	{
		public string Page(string query)
		{
			StringWriter writer = new StringWriter();
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest("UID02145A.aspx", query, writer));
			new UID02145AUI().ProcessRequest(HttpContext.Current);
			HttpContext.Current.Response.Flush();
			return writer.ToString();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>
	/// A fresh database from db/ixlelin.sql for each test, where the site and this domain both find it
	/// (web.config is this assembly's config too).
	/// </summary>
	public abstract class Fixture : IDisposable
	{
		protected StreamContext Trans;

		private static readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
		private static Site _Site;

		protected Fixture()
		{
			if (_Site == null)
			{
				Directory.CreateDirectory(Path.Combine(Root, "bin"));
				Directory.CreateDirectory(Path.Combine(Root, "App_Data"));
				foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
				{
					File.Copy(file, Path.Combine(Root, "bin", Path.GetFileName(file)), true);
				}
				File.Copy("web.config", Path.Combine(Root, "web.config"), true);
				AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(Root, "App_Data"));
				_Site = (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", Root);
			}
			File.Delete(Path.Combine(Root, "App_Data", "ixlelin.db"));
			Sql(File.ReadAllText("ixlelin.sql"));
		}

		protected static string Sql(string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Root, "App_Data", "ixlelin.db")))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
				{
					return Convert.ToString(command.ExecuteScalar());
				}
			}
		}

		protected static string Page(string query)
		{
			return _Site.Page(query);
		}

		/// <summary>
		/// The model set up as UID02145AUI.Process does it, in a writeable transaction: one a request.
		/// </summary>
		protected UID02145AM Model(string logonId = "ADMIN")
		{
			Trans?.Close();
			Trans = new StreamContext("IXLELIN");
			Trans.Writeable = true;
			UID02145AM model = new UID02145AM();
			model.ZZLOGON_ID = logonId;
			model.Trans = Trans;
			model.Initialize();
			return model;
		}

		protected static string Errors(UID02145AE entity)
		{
			return string.Join(";", entity.Exceptions.Select(e => e.Name + " " + e.Logistic));
		}

		public void Dispose()
		{
			Trans?.Close();
		}
	}
}
