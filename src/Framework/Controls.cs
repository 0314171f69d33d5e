/*
 * Writes the page's input controls, lookup, form and list as HTML. Every name and value goes
 * through HtmlEncode. AComponent decides per control whether it renders as editable, read-only or
 * a hidden input, and subclasses change only the input type or markup. XForm lays the controls out
 * in table rows, writing hidden ones first. WebCellsPanel loads its rows through ZZSQLStatement
 * and ZZQLite into a Wxf, then renders one page of them. Clicks call the client function ZZEvent
 * that Window writes, passing event strings such as "RETRIEVE:PICKUP".
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// A form control. It is editable when the view status is in its STATUS_CODE list; "HIDDEN" is
	/// a hidden input; otherwise it is read-only but still posted.
	/// </summary>
	public abstract class AComponent
	{
		public string Name { get; set; } = "";
		public string Text { get; set; } = "";
		public string Caption { get; set; } = "";
		public int Length { get; set; }
		public int Height { get; set; }
		public int Decimal_Point { get; set; }
		/// <summary>
		/// A comma list of view statuses, compared exactly with no trimming: "ADD, EDIT" holds "
		/// EDIT", which does not match "EDIT".
		/// </summary>
		public string STATUS_CODE { get; set; } = "";
		public bool Compulsory { get; set; }
		public int COLSPAN { get; set; }
		public int ROWSPAN { get; set; }
		public int Index { get; set; }
		public bool NEW_LINE { get; set; }
		public bool NEW_CELL { get; set; }
		public bool LINE_REVEAL { get; set; }
		public string OnBlurEvents { get; set; } = "";
		/// <summary>
		/// Filled by XForm.AddXDepend as a comma-joined list and written out as the data-depend
		/// attribute.
		/// </summary>
		internal string Depend { get; set; } = "";

		protected virtual string InputType
		{
			get { return "text"; }
		}

		internal virtual bool Hidden
		{
			get { return STATUS_CODE == "HIDDEN"; }
		}

		protected bool Editable(string viewStatus)
		{
			// Split(',') on "" gives one empty entry, so an empty STATUS_CODE is editable only
			// when viewStatus is also "".
			return STATUS_CODE.Split(',').Contains(viewStatus);
		}

		internal static string Html(string text)
		{
			return HttpUtility.HtmlEncode(text);
		}

		internal static void Hide(HtmlTextWriter w, string name, string value)
		{
			w.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\" />", Html(name), Html(value));
		}

		protected virtual string Attributes()
		{
			return (Depend == "" ? "" : " data-depend=\"" + Html(Depend) + "\"") + (OnBlurEvents == "" ? "" : " onblur=\"" + Html(OnBlurEvents) + "\"");
		}

		public virtual void Render(HtmlTextWriter w, string viewStatus)
		{
			if (Hidden)
			{
				Hide(w, Name, Text);
				return;
			}
			// The size attribute is written only for a positive Length. Placeholder {4} carries
			// the extra attributes followed by readonly when the view status is not listed.
			w.Write("<input type=\"{0}\" name=\"{1}\" value=\"{2}\"{3}{4} />", InputType, Html(Name), Html(Text), Length > 0 ? " size=\"" + Length + "\"" : "", Attributes() + (Editable(viewStatus) ? "" : " readonly=\"readonly\""));
		}
	}

	public class WebTextBox : AComponent
	{
		public WebBrowser Browser { get; set; }
		public string UGET_CODE { get; set; } = "";

		protected override string Attributes()
		{
			// The list id must equal the datalist id that WebBrowser.Render builds from the same
			// Name plus "_list"; otherwise the browser offers no choices.
			return base.Attributes() + (Browser == null ? "" : " list=\"" + Html(Name) + "_list\"");
		}

		public override void Render(HtmlTextWriter w, string viewStatus)
		{
			base.Render(w, viewStatus);
			// The datalist is written even when the box renders as a hidden input.
			Browser?.Render(w, Name);
		}
	}

	/// <summary>
	/// The values of ACTIVE_FIELD ("TABLE.COLUMN") offered to its text box as a datalist.
	/// </summary>
	public class WebBrowser
	{
		public string UGET_CODE { get; set; } = "";
		public string Data_Viewer { get; set; } = "";
		public string ACTIVE_FIELD { get; set; } = "";

		internal void Render(HtmlTextWriter w, string textBoxName)
		{
			// "ZNUSERTM.LOGON_ID" yields column LOGON_ID and table ZNUSERTM, giving SELECT
			// DISTINCT LOGON_ID FROM ZNUSERTM ORDER BY 1. Without a dot, both parts are the whole
			// string.
			string column = ACTIVE_FIELD.Split('.').Last();
			w.Write("<datalist id=\"{0}_list\">", AComponent.Html(textBoxName));
			// Opens its own StreamContext on the configured DbName rather than the page's Trans,
			// and runs the query on every render.
			foreach (VContexts row in ZZGeneral.Rows(new StreamContext(ZZGeneral.DbName()), "SELECT DISTINCT " + column + " FROM " + ACTIVE_FIELD.Split('.')[0] + " ORDER BY 1"))
			{
				w.Write("<option value=\"{0}\"></option>", AComponent.Html(row.getValue(column)));
			}
			w.Write("</datalist>");
		}
	}

	public class WebCheckBox : AComponent
	{
		public override void Render(HtmlTextWriter w, string viewStatus)
		{
			if (Hidden)
			{
				base.Render(w, viewStatus);
				return;
			}
			// The box is checked only when Text is exactly "True", and it posts "True" only while
			// checked. An unchecked box posts nothing, so Window.OnInit sets its Text to "".
			// Read-only boxes block clicks with onclick but still post when checked.
			w.Write("<input type=\"checkbox\" name=\"{0}\" value=\"True\"{1}{2} />", Html(Name), Text == "True" ? " checked=\"checked\"" : "", Attributes() + (Editable(viewStatus) ? "" : " onclick=\"return false;\""));
		}
	}

	public class WebCaption : AComponent
	{
		public override void Render(HtmlTextWriter w, string viewStatus)
		{
			// Ignores viewStatus; with STATUS_CODE "HIDDEN" it still counts as Hidden, so XForm
			// writes its span before the table.
			w.Write("<span id=\"{0}\">{1}</span>", Html(Name), Html(Text));
		}
	}

	public class WebHideBox : AComponent
	{
		internal override bool Hidden
		{
			// Always hidden, so base.Render writes a hidden input and XForm places it outside the
			// table.
			get { return true; }
		}
	}

	/// <summary>
	/// A select of (value, caption); "HIDDEN" is a hidden input holding Text, else the first value.
	/// </summary>
	public class WebOption
	{
		/// <summary>
		/// Kept in insertion order; a duplicate value is rendered again, and every option whose
		/// value equals Text is marked selected.
		/// </summary>
		private readonly List<KeyValuePair<string, string>> _Options = new List<KeyValuePair<string, string>>();

		public string Name { get; set; } = "";
		public string Text { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";

		public void Add(string value, string caption)
		{
			_Options.Add(new KeyValuePair<string, string>(value, caption));
		}

		internal void Render(HtmlTextWriter w)
		{
			if (STATUS_CODE == "HIDDEN")
			{
				AComponent.Hide(w, Name, Text != "" ? Text : _Options.Select(o => o.Key).FirstOrDefault() ?? "");
				return;
			}
			w.Write("<select name=\"{0}\">", AComponent.Html(Name));
			foreach (KeyValuePair<string, string> option in _Options)
			{
				// When no option value equals Text, none is marked and the browser shows the first
				// one.
				w.Write("<option value=\"{0}\"{1}>{2}</option>", AComponent.Html(option.Key), option.Key == Text ? " selected=\"selected\"" : "", AComponent.Html(option.Value));
			}
			w.Write("</select>");
		}
	}

	/// <summary>
	/// The quick search: its option, a text box and a search button (RETRIEVE:LOOKUP).
	/// </summary>
	public class WebLookup
	{
		/// <summary>
		/// Fixed field name, so Window.OnInit can read the posted search text back.
		/// </summary>
		internal const string TextName = "Txt_Quick_Data";

		public string Text { get; set; } = "";
		public string UGET_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebOption XWebOption { get; set; } = new WebOption();

		internal void Render(HtmlTextWriter w)
		{
			w.Write("<div class=\"ZZLookup\">");
			XWebOption.Render(w);
			// The button posts "RETRIEVE:LOOKUP" with status "VIEW" through ZZEvent, which only
			// exists once Window has written its script.
			w.Write("<input type=\"text\" name=\"{0}\" value=\"{1}\" /><button type=\"button\" onclick=\"ZZEvent('RETRIEVE:LOOKUP','VIEW','')\">Search</button></div>", TextName, AComponent.Html(Text));
		}
	}

	/// <summary>
	/// The form: its controls drawn in Index order, NEW_LINE starting a row, then the security and
	/// audit block.
	/// </summary>
	public class XForm
	{
		/// <summary>
		/// Internal so that Window.OnInit can copy posted values into each control's Text.
		/// </summary>
		internal List<AComponent> Objects { get; } = new List<AComponent>();
		private readonly List<AComponent> _AuthObjects = new List<AComponent>();

		public string UID_CODE { get; set; } = "";
		public string DbName { get; set; } = "";

		public void AddObject(AComponent objComponent)
		{
			Objects.Add(objComponent);
		}

		public void AuthObject(AComponent objComponent)
		{
			_AuthObjects.Add(objComponent);
		}

		public void AddXDepend(List<VContexts> objDepends)
		{
			foreach (VContexts depend in objDepends)
			{
				// Matches by Name against FIELD_NAME. Rows (A, B) and (A, C) give A's Depend
				// "B,C"; a second call appends the same names again.
				foreach (AComponent objComponent in Objects.Where(o => o.Name == depend.getValue("FIELD_NAME")))
				{
					objComponent.Depend += (objComponent.Depend == "" ? "" : ",") + depend.getValue("DEPEND_NAME");
				}
			}
		}

		internal void Render(HtmlTextWriter w, string viewStatus)
		{
			// OrderBy is stable, so controls with equal Index keep their AddObject order. Security
			// controls are not sorted.
			Table(w, "ZZForm", Objects.OrderBy(o => o.Index).ToList(), viewStatus);
			Table(w, "ZZSecurity", _AuthObjects, viewStatus);
		}

		private static void Table(HtmlTextWriter w, string css, List<AComponent> objComponents, string viewStatus)
		{
			// Hidden controls are written before the table so they take no header or cell.
			foreach (AComponent objComponent in objComponents.Where(o => o.Hidden))
			{
				objComponent.Render(w, viewStatus);
			}
			w.Write("<table class=\"{0}\"><tr>", css);
			bool first = true;
			foreach (AComponent objComponent in objComponents.Where(o => !o.Hidden))
			{
				// NEW_LINE is ignored on the first visible control, which avoids an empty leading
				// row.
				if (objComponent.NEW_LINE && !first)
				{
					w.Write("</tr><tr>");
				}
				first = false;
				w.Write("<th>{0}{1}</th><td>", AComponent.Html(objComponent.Caption), objComponent.Compulsory ? " *" : "");
				objComponent.Render(w, viewStatus);
				w.Write("</td>");
			}
			w.Write("</tr></table>");
		}
	}

	/// <summary>
	/// The list: the rows of USQL_CODE, PageSize to a page; a row click picks it up
	/// (RETRIEVE:PICKUP with its PK_DATA) and the row whose PK_DATA is Pointer_Value is marked.
	/// </summary>
	public class WebCellsPanel
	{
		private readonly List<string[]> _Clauses = new List<string[]>();

		public string ZZMUKI_EDITION { get; set; } = "";
		public string Name { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string USQL_CODE { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string Pointer_Value { get; set; } = "";
		public bool IsRender { get; set; }
		public bool WxfLook_Up { get; set; }
		public int PageSize { get; set; }
		public StreamContext Trans { get; set; }
		public VContexts VIEW_STATUS { get; set; } = new VContexts();
		public Wxf Wxf { get; set; } = new Wxf();

		public void OnInit(HttpContext objHttpContext)
		{
			VIEW_STATUS.setValue("PAGE", objHttpContext.Request[Name + "_PAGE"] ?? "");
		}

		public void AddXWhereClause(string kind, string columns, string text)
		{
			_Clauses.Add(new[] { kind, columns, text });
		}

		public void Process()
		{
			ZZSQLStatement oZZSQLStatement = new ZZSQLStatement();
			oZZSQLStatement.Trans = Trans;
			oZZSQLStatement.UID_CODE = UID_CODE;
			oZZSQLStatement.Process(USQL_CODE);
			ZZQLite oZZQLite = oZZSQLStatement.oZZQLite;
			ZZCOLUMN _ZZCOLUMN = new ZZCOLUMN();
			_ZZCOLUMN.Trans = Trans;
			// ToList runs the primary key checks now, one per mapping in SELECT order. Each check
			// is a query that clears Trans.Parameters, so all of them must finish before Make
			// leaves the WHERE values there. The lambda reads PK_COLUMN_BIT right after getDefault
			// sets it.
			List<bool> keys = oZZQLite.AttributeMappings.Select(m =>
			{
				_ZZCOLUMN.getDefault(m.TableName, m.ColumnName);
				return _ZZCOLUMN.PK_COLUMN_BIT;
			}).ToList();
			foreach (string[] clause in _Clauses)
			{
				oZZQLite.AddXWhereClause(clause[0], clause[1], clause[2]);
			}
			// Make must follow every AddXWhereClause. Nothing may query Trans between it and Open,
			// or the parameters it left would be cleared.
			oZZQLite.Make();

			QueryRows objQueryRows = new QueryRows(Trans);
			objQueryRows.CommandText = oZZQLite.SQLStatement;
			objQueryRows.Open();
			Wxf.XDeclareStart();
			oZZQLite.AttributeMappings.ForEach(Wxf.XDeclare);
			Wxf.XDeclareFinal();
			while (!objQueryRows.EOF)
			{
				Wxf.AddNew();
				List<string> pk = new List<string>();
				for (int i = 0; i < keys.Count; i++)
				{
					// Values are read by position; mapping i is column i because ZZQLite builds
					// the mappings from the SELECT list in order.
					Wxf[oZZQLite.AttributeMappings[i].Name] = objQueryRows[i];
					if (keys[i])
					{
						// A key column CODE with value 7 adds the Base64 of "CODE=7". The
						// '|'-joined result has the VContexts.ToString format, so VContexts.Parse
						// can read it back.
						pk.Add(ZZGeneral.Base64Encoder(oZZQLite.AttributeMappings[i].ColumnName + "=" + objQueryRows[i]));
					}
				}
				Wxf.PK_DATA = string.Join("|", pk);
				Wxf.Update();
				objQueryRows.MoveNext();
			}
			objQueryRows.Close();
		}

		internal void Render(HtmlTextWriter w)
		{
			// Pages count from zero; with PageSize 20, page 2 shows rows 40 to 59. A missing PAGE
			// reads 0.
			int page = VIEW_STATUS.getInteger("PAGE");
			w.Write("<table class=\"ZZList\"><tr>");
			Wxf.Columns.ForEach(c => w.Write("<th>{0}</th>", AComponent.Html(c)));
			w.Write("</tr>");
			foreach (VContexts row in Wxf.Rows.Skip(page * PageSize).Take(PageSize))
			{
				string pk = row.getValue("PK_DATA");
				w.Write("<tr onclick=\"ZZEvent('RETRIEVE:PICKUP','VIEW','{0}')\"{1}>", AComponent.Html(pk), pk == Pointer_Value ? " class=\"ZZPointer\"" : "");
				Wxf.Columns.ForEach(c => w.Write("<td>{0}</td>", AComponent.Html(row.getValue(c))));
				w.Write("</tr>");
			}
			w.Write("</table>");
			// Written back so OnInit reads the same page on the next post.
			AComponent.Hide(w, Name + "_PAGE", page.ToString());
			for (int i = 0; i * PageSize < Wxf.Rows.Count; i++)
			{
				// With 45 rows and PageSize 20, i runs 0 to 2 and writes buttons 1, 2 and 3. They
				// submit the form directly, so ZZEventArgs posts empty and Process dispatches no
				// event.
				w.Write("<button type=\"button\" onclick=\"this.form.{0}_PAGE.value='{1}';this.form.submit();\">{2}</button>", AComponent.Html(Name), i, i + 1);
			}
		}
	}
}
