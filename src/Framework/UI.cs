/*
 * Runs the page request and writes the page. BaseAction is the IHttpHandler: for each request it
 * calls OnInit, then Process, which splits ZZEventArgs and calls one abstract handler, then
 * Render. Window assembles the page from the parts given to its Add methods. Its hidden fields
 * carry state into the next post: XStatus values, panel state as ZZPanels, and the event fields
 * that the client ZZEvent function fills before submitting. ZZBTNS and dbToolbar load the toolbar
 * rows that Window filters by view status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The handler the host calls: OnInit, Process (which dispatches the posted ZZEventArgs,
	/// "ACTION:CODE"), then Render.
	/// </summary>
	public abstract class BaseAction : IHttpHandler
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string ZZVIEW_STATUS_CODE { get; set; } = "";

		public bool IsReusable
		{
			// False tells the host not to reuse the handler, so each request gets fresh property
			// values.
			get { return false; }
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			OnInit(objHttpContext);
			Process();
			HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
			Render(objTextWriter);
			// Flush pushes what the writer buffered into the response output.
			objTextWriter.Flush();
		}

		public abstract void OnInit(HttpContext objHttpContext);

		public abstract void Render(HtmlTextWriter objTextWriter);

		public virtual void Process()
		{
			// Splits at the first colon: "RETRIEVE:PICKUP" gives RETRIEVE and PICKUP, "UPDATE"
			// gives UPDATE and "", and "A:B:C" gives A and "B:C". Matching is case-sensitive, so
			// "retrieve" reaches OnUserDef.
			int at = ZZEventArgs.IndexOf(':');
			string action = at < 0 ? ZZEventArgs : ZZEventArgs.Substring(0, at);
			string code = at < 0 ? "" : ZZEventArgs.Substring(at + 1);
			switch (action)
			{
				case "RETRIEVE":
					OnRetrieve(code);
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "ADDNEW":
					OnAddNew();
					break;
				case "UPDATE":
					OnUpdate();
					break;
				case "DELETE":
					OnDelete();
					break;
				case "":
					// A first load, or a list page button, posts an empty ZZEventArgs, and no
					// handler runs.
					break;
				default:
					OnUserDef(action, code);
					break;
			}
		}

		public abstract void OnRetrieve(string cDefined_Code);
		public abstract void OnDefault();
		public abstract void OnAddNew();
		public abstract void OnUpdate();
		public abstract void OnDelete();
		public abstract void OnUserDef(string cAction_Code, string cDefined_Code);
	}

	/// <summary>
	/// Status values of the page: the value set, else the request's, else "". The window writes back
	/// every value that was set or read.
	/// </summary>
	public class XStatus
	{
		private HttpContext _Context;
		internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

		public void OnInit(HttpContext objHttpContext)
		{
			_Context = objHttpContext;
		}

		public string this[string key]
		{
			get
			{
				if (!Values.ContainsKey(key))
				{
					// Caching the request value makes a key that was only read still round-trip as
					// a hidden field. Before OnInit, _Context is null and the key reads "".
					Values[key] = _Context?.Request[key] ?? "";
				}
				return Values[key];
			}
			set { Values[key] = value ?? ""; }
		}
	}

	/// <summary>
	/// Panel state by (UID, key), posted back and forth as the one hidden field ZZPanels.
	/// </summary>
	public class WebPanels
	{
		private readonly VContexts _Values;

		public WebPanels() : this(new VContexts())
		{
		}

		internal WebPanels(VContexts values)
		{
			_Values = values;
		}

		public string this[string uid, string key]
		{
			// The keys are flattened as "uid.key", so ("A.B", "C") and ("A", "B.C") share one
			// entry.
			get { return _Values.getValue(uid + "." + key); }
			set { _Values.setValue(uid + "." + key, value); }
		}

		public void setValue(string uid, string key, VContexts value)
		{
			// The nested map is stored as its own Base64 string, so ToString encodes it a second
			// time; getVContexts parses only the inner layer.
			this[uid, key] = value.ToString();
		}

		public VContexts getVContexts(string uid, string key)
		{
			return VContexts.Parse(this[uid, key]);
		}

		public override string ToString()
		{
			return _Values.ToString();
		}
	}

	public class dbTab : BLogic
	{
		public string UID_CODE { get; set; } = "";
		public WebPanels Panels { get; set; } = new WebPanels();

		public void Create()
		{
			// Rebuilds panel state from the posted ZZPanels field, which Window writes back once
			// it is passed to AddPanels.
			Panels = new WebPanels(VContexts.Parse(ZZGeneral.XRequest("ZZPanels")));
		}
	}

	/// <summary>
	/// Buttons, each a ZZBTNS row: CAPTION, EVENT_ARGS, EVENT_STATUS, VIEW_STATUS_CODE.
	/// </summary>
	public class WebBTNS : List<VContexts>
	{
	}

	/// <summary>
	/// The ZZBTNS rows of class BTN_CLASS_CODE whose BTNS_CODE is in the ';' list, kept when their
	/// DATA_STATUS_CODE is "" or DATA_STATUS_CODE.
	/// </summary>
	public class ZZBTNS : BLogic
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string BTN_CLASS_CODE { get; set; } = "";
		public string DATA_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public WebBTNS BTNS { get; set; } = new WebBTNS();

		public void Process()
		{
			string[] codes = BTNS_CODE.Split(';');
			BTNS = new WebBTNS();
			// "NEW;SAVE" keeps rows coded NEW or SAVE. Rows with an empty BTNS_CODE are excluded
			// first, so an empty entry from a doubled ';' matches nothing. ORDINAL sets the
			// toolbar order.
			BTNS.AddRange(ZZGeneral.Rows(Trans, "SELECT * FROM ZZBTNS WHERE BTN_CLASS_CODE = @p0 ORDER BY ORDINAL", BTN_CLASS_CODE)
				.Where(b => b.getValue("BTNS_CODE") != "" && codes.Contains(b.getValue("BTNS_CODE")))
				.Where(b => b.getValue("DATA_STATUS_CODE") == "" || b.getValue("DATA_STATUS_CODE") == DATA_STATUS_CODE));
		}
	}

	public class dbToolbar : ZZBTNS
	{
		public dbToolbar()
		{
			// Process loads the "BASIC" class unless BTN_CLASS_CODE is changed before it runs.
			BTN_CLASS_CODE = "BASIC";
		}

		public WebBTNS XWebBTNS
		{
			get { return BTNS; }
		}
	}

	/// <summary>
	/// The page: a form posting to itself with the status fields, the tab, the toolbar, the
	/// exceptions, the lookup, the form, its security block and the list.
	/// </summary>
	public class Window
	{
		/// <summary>
		/// These are written fresh on each render, with only IsPostBack set to "YES". They are left
		/// out of the status loop so no field appears twice.
		/// </summary>
		private static readonly string[] EventFields = { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts", "IsPostBack" };
		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup;
		private XForm _Form;
		private WebCellsPanel _List;
		private WebBTNS _Buttons = new WebBTNS();

		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string LOGON_LANG { get; set; } = "";
		public string DbName { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string Template { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public XStatus WindowsStatus { get; set; } = new XStatus();
		public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

		public void AddPanels(WebPanels objWebPanels)
		{
			_Panels = objWebPanels;
		}

		public void AddLookUp(WebLookup objWebLookup)
		{
			_Lookup = objWebLookup;
		}

		public void AddWebForm(XForm objXForm)
		{
			_Form = objXForm;
		}

		public void AddWxfPanel(WebCellsPanel objWebCellsPanel)
		{
			_List = objWebCellsPanel;
		}

		public void AddToolBar(WebBTNS objWebBTNS)
		{
			_Buttons = objWebBTNS;
		}

		/// <summary>
		/// Puts the posted values into the form's controls, the lookup and its option.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			// AddWebForm and AddLookUp must run first, or _Form or _Lookup is null here. Absent
			// request values become "".
			foreach (AComponent objComponent in _Form.Objects)
			{
				objComponent.Text = objHttpContext.Request[objComponent.Name] ?? "";
			}
			_Lookup.Text = objHttpContext.Request[WebLookup.TextName] ?? "";
			_Lookup.XWebOption.Text = objHttpContext.Request[_Lookup.XWebOption.Name] ?? "";
		}

		public void Render(HtmlTextWriter w)
		{
			// Doubled braces write literal braces into the CSS, since the text is a format string.
			w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>{0}</title><style>.ZZPointer {{ background: #dde; }} .ZZException {{ color: #c00; }}</style></head><body><form method=\"post\">", AComponent.Html(UID_CODE));
			foreach (string name in EventFields)
			{
				AComponent.Hide(w, name, name == "IsPostBack" ? "YES" : "");
			}
			foreach (KeyValuePair<string, string> status in WindowsStatus.Values.Where(v => !EventFields.Contains(v.Key)))
			{
				AComponent.Hide(w, status.Key, status.Value);
			}
			AComponent.Hide(w, "ZZPanels", _Panels.ToString());
			w.Write("<div class=\"ZZTab\"><a href=\"#\" onclick=\"ZZEvent('RETRIEVE:ACTIVETAB','VIEW','');return false;\">{0}</a></div><div class=\"ZZToolbar\">", AComponent.Html(UID_CODE));
			// A button whose VIEW_STATUS_CODE is empty shows in every view status.
			foreach (VContexts button in _Buttons.Where(b => b.getValue("VIEW_STATUS_CODE") == "" || b.getValue("VIEW_STATUS_CODE") == VIEW_STATUS_CODE))
			{
				w.Write("<button type=\"button\" onclick=\"ZZEvent('{0}','{1}','')\">{2}</button>", AComponent.Html(button.getValue("EVENT_ARGS")), AComponent.Html(button.getValue("EVENT_STATUS")), AComponent.Html(button.getValue("CAPTION")));
			}
			w.Write("</div>");
			foreach (LogisticException exception in Exceptions)
			{
				w.Write("<div class=\"ZZException\">{0}</div>", AComponent.Html(exception.Message));
			}
			_Lookup.Render(w);
			_Form.Render(w, VIEW_STATUS_CODE);
			// The list is optional; the lookup and the form must be present.
			_List?.Render(w);
			// ZZEvent fills the action, status and options fields of the page's only form and
			// submits it; ZZEventStage is left as rendered.
			w.Write("</form><script>function ZZEvent(a, s, o) { var f = document.forms[0]; f.ZZEventArgs.value = a; f.ZZEventStatus.value = s; f.ZZEventOpts.value = o; f.submit(); }</script></body></html>");
		}
	}
}
