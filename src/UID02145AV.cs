/*
 * Builds, fills and renders one form-and-list page over ZNDESKTM records, and carries its values
 * between the browser controls and a UID02145AE entity. OnInit reads the status store and live
 * session data, then creates one StreamContext that it hands to every helper. It builds the
 * panels, the quick-search options, the form controls, the CDF fields, the permission-gated
 * captions and the list panel, in that order. setValue copies control text into the entity, and
 * getValue copies the entity back into the controls and the panel values. Render builds the
 * toolbar, writes the view status back into the status store, applies any quick-search filter and
 * renders the window. Render uses the Trans, window and cells panel that OnInit prepares, so
 * OnInit is expected to run first on each request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;

using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.UI.EX;
using Ixlelin.Framework.Business;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// UID02145A 使用者桌面功能 UID02145A View
	/// 
	/// Generated 2020/07/09 下午 03:08:54
	/// </summary>
	public class UID02145AV
	{
		/// <summary>
		/// Passed as the source name to the ZZTrace calls in OnInit and Render.
		/// </summary>
		private const string ZFILE_NAME = "UID02145AV";
		/// <summary>
		/// Handed to the cells panel as ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";


		/// <summary>
		/// Handed to the window in Render just before it renders. Nothing in this class adds to the
		/// list, so any entries come from callers.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _ATVT_CODE = "";
		/// <summary>
		/// Keys the panel values, caption lookups, form, toolbars and status entries. OnInit sets
		/// it again to the same value.
		/// </summary>
		private string UID_CODE = "UID02145A";
		private string _DbName = "";
		/// <summary>
		/// Backs the DATA_STATUS_CODE property. The toolbars in Render read the entity's
		/// DATA_STATUS_CODE instead.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";


		/// <summary>
		/// Created in OnInit and null until then. Every fixed, CDF and caption control is attached
		/// to it there.
		/// </summary>
		private XForm oXForm;

		/// <summary>
		/// Created in OnInit from DbName and shared by _Convert, _DocsPermission, dbTab, the
		/// window, the lookup, the cells panel and the toolbars, so all of them work on one
		/// context.
		/// </summary>
		private StreamContext Trans;

		/// <summary>
		/// OnInit replaces this instance with the panels built by dbTab. A value written here
		/// before OnInit is lost.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		private XEventArgs objXEventArgs = new XEventArgs();

		/// <summary>
		/// Its AccessRight check in OnInit decides whether the security and audit captions are
		/// placed on the form.
		/// </summary>
		ZZDocsPermission _DocsPermission = new ZZDocsPermission();

		/// <summary>
		/// Request status store. OnInit reads the event and view values from it, Render writes the
		/// view values back, and Render then gives the whole store to the window as WindowsStatus.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();

		/// <summary>
		/// The lookup text and the option text together pick the quick-search filter in Render.
		/// Both must be non-empty for any filter to apply.
		/// </summary>
		private WebLookup _WebLookup = new WebLookup();
		private WebOption _WebOption = new WebOption();

		private Window oWindow = new Window();
		private WebBTNS objWebBTNS = new WebBTNS();
		/// <summary>
		/// List panel built in OnInit with a page size of 15. Render passes it the view codes and
		/// the filter before processing it.
		/// </summary>
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

		private string _LOGON_LANG = "";
		/// <summary>
		/// Key into XLiveManagement that OnInit uses to read LOGON_ID and, when needed, LOGON_LANG.
		/// </summary>
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";

		private string _ZZLOGON_ID = "";

		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();
		/// <summary>
		/// Holds every CDF control built in OnInit, in the order ZZCDFS returns them.
		/// </summary>
		private List<AComponent> _ZZCDFComponents = new List<AComponent>();
		private UID02145AE _UID02145AEntity = new UID02145AE();
		/// <summary>
		/// Each field with a lookup has a text box paired with a WebBrowser. OnInit joins them
		/// through the Browser property and gives both the same UGET_CODE.
		/// </summary>
		private WebTextBox objZNDESKTM_UID_CODE = new WebTextBox();
		private WebBrowser objZNDESKTM_UID_CODEBrw = new WebBrowser();
		private WebCaption objZNDESKTM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objZNDESKTM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objZNDESKTM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objZNDESKTM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objZNDESKTM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objZNDESKTM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objZNDESKTM_UZADD_DATE = new WebCaption();
		private WebCaption objZNDESKTM_UZADD_USER = new WebCaption();
		private WebCaption objZNDESKTM_UZCHG_DATE = new WebCaption();
		private WebCaption objZNDESKTM_UZCHG_USER = new WebCaption();
		private WebCaption objZNDESKTM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objZNDESKTM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Hidden field that OnInit adds to the form whether or not the permission check passes.
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objZNDESKTM_XUID_CODE = new WebCaption();
		private WebTextBox objZNDESKTM_DESK_DT = new WebTextBox();
		private WebTextBox objZNDESKTM_ROLE_CODE = new WebTextBox();
		private WebBrowser objZNDESKTM_ROLE_CODEBrw = new WebBrowser();
		private WebTextBox objVARIABLE_ROLE_NAME01 = new WebTextBox();
		private WebTextBox objZNDESKTM_LOGON_ID = new WebTextBox();
		private WebBrowser objZNDESKTM_LOGON_IDBrw = new WebBrowser();
		private WebTextBox objVARIABLE_USER_NAME01 = new WebTextBox();
		private WebTextBox objZNDESKTM_ICON_NAME = new WebTextBox();
		private WebTextBox objZNDESKTM_LABEL_ID = new WebTextBox();
		private WebTextBox objZNDESKTM_VURL_CODE = new WebTextBox();
		/// <summary>
		/// The two check boxes carry their state as Text. setValue turns that text into a bool with
		/// ToBoolean, and getValue turns it back with ToString.
		/// </summary>
		private WebCheckBox objZNDESKTM_AUTO_BIT = new WebCheckBox();
		private WebCheckBox objZNDESKTM_ACTIVE_BIT = new WebCheckBox();


		/// <summary>
		/// 設定外部參數
		/// </summary>
		public void setValue()
		{
			// Reverse of getValue: each editable control's text goes through _Convert into the
			// matching entity property. The security and audit captions are never read back, so
			// their values only flow from the entity to the page.
			_UID02145AEntity.UID_CODE = _Convert.ToString(objZNDESKTM_UID_CODE.Text);
			_UID02145AEntity.DESK_DT = _Convert.ToString(objZNDESKTM_DESK_DT.Text);
			// The key may arrive on the query string under lnk_ZNDESKTM_DESK_DT. It is taken only
			// on the first request and only when it is non-empty, so a posted-back form value is
			// never overwritten by the link.
			if(_STATUS_DATA["IsPostBack"] == "")
			{
				if(ZZGeneral.XRequest("lnk_ZNDESKTM_DESK_DT") != "")
				{
					_UID02145AEntity.DESK_DT = ZZGeneral.XRequest("lnk_ZNDESKTM_DESK_DT");
				}
			}
			_UID02145AEntity.ROLE_CODE = _Convert.ToString(objZNDESKTM_ROLE_CODE.Text);
			_UID02145AEntity.ROLE_NAME01 = _Convert.ToString(objVARIABLE_ROLE_NAME01.Text);
			_UID02145AEntity.LOGON_ID = _Convert.ToString(objZNDESKTM_LOGON_ID.Text);
			_UID02145AEntity.USER_NAME01 = _Convert.ToString(objVARIABLE_USER_NAME01.Text);
			_UID02145AEntity.ICON_NAME = _Convert.ToString(objZNDESKTM_ICON_NAME.Text);
			_UID02145AEntity.LABEL_ID = _Convert.ToString(objZNDESKTM_LABEL_ID.Text);
			_UID02145AEntity.VURL_CODE = _Convert.ToString(objZNDESKTM_VURL_CODE.Text);
			// Only these two values are converted to bool. Every other field is copied as a
			// string.
			_UID02145AEntity.AUTO_BIT = _Convert.ToBoolean(objZNDESKTM_AUTO_BIT.Text);
			_UID02145AEntity.ACTIVE_BIT = _Convert.ToBoolean(objZNDESKTM_ACTIVE_BIT.Text);
		}

		#region 傳值
		/// <summary>
		/// 設定外部參數
		/// </summary>
		public void getValue()
		{
			// Only the four key fields are published into objWebPanels under UID_CODE, with an X
			// prefix on each name. The remaining fields reach the page only through their
			// controls.
			objWebPanels[UID_CODE, "XUID_CODE"] = _Convert.ToString(_UID02145AEntity.UID_CODE);
			objWebPanels[UID_CODE, "XDESK_DT"] = _Convert.ToString(_UID02145AEntity.DESK_DT);
			objWebPanels[UID_CODE, "XROLE_CODE"] = _Convert.ToString(_UID02145AEntity.ROLE_CODE);
			objWebPanels[UID_CODE, "XLOGON_ID"] = _Convert.ToString(_UID02145AEntity.LOGON_ID);

			objZNDESKTM_UID_CODE.Text = _Convert.ToString(_UID02145AEntity.UID_CODE);
			objZNDESKTM_DESK_DT.Text = _Convert.ToString(_UID02145AEntity.DESK_DT);
			objZNDESKTM_ROLE_CODE.Text = _Convert.ToString(_UID02145AEntity.ROLE_CODE);
			objVARIABLE_ROLE_NAME01.Text = _Convert.ToString(_UID02145AEntity.ROLE_NAME01);
			objZNDESKTM_LOGON_ID.Text = _Convert.ToString(_UID02145AEntity.LOGON_ID);
			objVARIABLE_USER_NAME01.Text = _Convert.ToString(_UID02145AEntity.USER_NAME01);
			objZNDESKTM_ICON_NAME.Text = _Convert.ToString(_UID02145AEntity.ICON_NAME);
			objZNDESKTM_LABEL_ID.Text = _Convert.ToString(_UID02145AEntity.LABEL_ID);
			objZNDESKTM_VURL_CODE.Text = _Convert.ToString(_UID02145AEntity.VURL_CODE);
			objZNDESKTM_AUTO_BIT.Text = _Convert.ToString(_UID02145AEntity.AUTO_BIT);
			objZNDESKTM_ACTIVE_BIT.Text = _Convert.ToString(_UID02145AEntity.ACTIVE_BIT);
			// The security and audit captions are filled straight from the entity, without
			// _Convert. This happens even when OnInit did not place them on the form because the
			// access check failed.
			objZNDESKTM_USECURITY_CODE1.Text = _UID02145AEntity.USECURITY_CODE1;
			objZNDESKTM_USECURITY_CODE2.Text = _UID02145AEntity.USECURITY_CODE2;
			objZNDESKTM_USECURITY_CODE3.Text = _UID02145AEntity.USECURITY_CODE3;
			objZNDESKTM_USECURITY_CODE4.Text = _UID02145AEntity.USECURITY_CODE4;
			objZNDESKTM_USECURITY_CODE5.Text = _UID02145AEntity.USECURITY_CODE5;
			objZNDESKTM_USECURITY_CODE6.Text = _UID02145AEntity.USECURITY_CODE6;
			objZNDESKTM_USECURITY_RIGHT.Text = _UID02145AEntity.USECURITY_RIGHT.ToString();
			objZNDESKTM_UZADD_DATE.Text = _UID02145AEntity.UZADD_DATE;
			objZNDESKTM_UZADD_USER.Text = _UID02145AEntity.UZADD_USER;
			objZNDESKTM_UZCHG_DATE.Text = _UID02145AEntity.UZCHG_DATE;
			objZNDESKTM_UZCHG_USER.Text = _UID02145AEntity.UZCHG_USER;
		}

		#endregion

		/// <summary>
		/// 會引發 HTTP 物件模型的 Init 事件，該事件會啟始頁面及其中所含控制項的設定。
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			// Set again here so that every lookup below uses this page code.
			UID_CODE = "UID02145A";

			// 連結的資料庫
			DbName = ZZGeneral.DbName();

			#region 傳值設定
			// The store must be initialised from the HTTP context before any of the reads below.
			_STATUS_DATA.OnInit(objHttpContext);


			// These two codes are written into the store, so they travel with it when Render gives
			// it to the window.
			_STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02145A";


			// 取出 STATUS
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			// These copies are what the rest of the class uses. Render writes the two view codes
			// back into the store, so they carry over from one request to the next.
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

			// Must follow the DbName assignment and come before every helper that is handed Trans
			// below.
			Trans = new StreamContext(DbName);

			#endregion

		ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);

			// DbName is set on the shared instance before the live block is read. LOGON_LANG falls
			// back to the live block only when the status store gave an empty value.
			XLiveManagement objLive = XLiveManagement.getInstance();
			objLive.DbName = this.DbName;
			ZZLOGON_ID = objLive[this.ZZLiveBlock].getValue("LOGON_ID");
			if (LOGON_LANG == "") {
				LOGON_LANG = objLive[this.ZZLiveBlock].getValue("LOGON_LANG");
			}

			// 將轉頁絕料給 XConvert 使用
			_Convert.ZZLiveBlock = ZZLiveBlock;
			// From here on _Convert has the live block and the shared context for the conversions
			// in setValue and getValue.
			_Convert.Trans = Trans;

			// 設定欄位說明辭典的類別
			_Captions = new ZZCaptions();
			// The captions are loaded further down, and every Caption call in this method comes
			// after that load.
			_Captions.DbName = this.DbName;

			_DocsPermission.Trans = Trans;

			// ======================================
			// 表單設計系統
			// =====================================
			dbTab objdbTab = new dbTab();
			// dbTab builds the panels for this page code from the shared context. Its Panels then
			// replace the placeholder in objWebPanels.
			objdbTab.UID_CODE = UID_CODE;
			objdbTab.Trans = Trans;
			objdbTab.Create();
			objWebPanels = objdbTab.Panels;


			// The window gets the panels before it gets the lookup, the form and the cells panel,
			// and its own OnInit runs last.
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;

	// -----------------------------------
			ZZSetting objZZSetting = new ZZSetting();
			// This settings object is used only to read ZZLOOKUP_ANY_COLUMN below.
			objZZSetting.Trans = Trans;

			_Captions.LoadCaption();


			// Quick-search column list. The entry the user picks comes back as Text and decides
			// the filter in Render.
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";


			// When the setting is true, an any-column entry goes first in the list, and the
			// option's STATUS_CODE and VIEW_STAGEU_CODE change to HIDDEN.
			bool ZZ_ANY_COLUMN = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (ZZ_ANY_COLUMN)
			{
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}

			// The option keys are table.column names, and they are the same seven names Render
			// joins into its any-column list.
			_WebOption.Add("ZNDESKTM.UID_CODE", _Captions.Caption(UID_CODE, "lbl_UID0_CODE"));
			_WebOption.Add("ZNDESKTM.DESK_DT", _Captions.Caption(UID_CODE, "lbl_DESK_DT"));
			_WebOption.Add("ZNDESKTM.ROLE_CODE", _Captions.Caption(UID_CODE, "lbl_ROLE_CODE"));
			_WebOption.Add("ZNDESKTM.LOGON_ID", _Captions.Caption(UID_CODE, "lbl_LOGON_ID"));
			_WebOption.Add("ZNDESKTM.ICON_NAME", _Captions.Caption(UID_CODE, "lbl_ICON_NAME"));
			_WebOption.Add("ZNDESKTM.LABEL_ID", _Captions.Caption(UID_CODE, "lbl_LABEL_ID"));
			_WebOption.Add("ZNDESKTM.VURL_CODE", _Captions.Caption(UID_CODE, "lbl_VURL_CODE"));

			// The lookup gets the option list and is registered with the window. Its Text is what
			// the user searches for.
			_WebLookup.UGET_CODE = "QDD02145A";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);

			// 引入調整設定資料，顯示在網頁上 ( XOption )
			XOption objXOption = new XOption();
			objXOption.UID_CODE = this.UID_CODE;
			objXOption.Trans = Trans;

			// 有相依情形，動態面板
			XDepend objXDepend = new XDepend();
			// XDepend is set up here but processed only near the end of OnInit, once every control
			// is on the form.
			objXDepend.UID_CODE = this.UID_CODE;
			objXDepend.Trans = Trans;

			// CDF 動態載入欄位
			ZZCDF objZZCDF = new ZZCDF();
			// The CDF definitions are loaded by Process after all the fixed controls have been
			// added.
			objZZCDF.UID_CODE = this.UID_CODE;
			objZZCDF.Trans = Trans;

			// 表單建立
			oXForm = new XForm();
			// The form gets the page code and database here. The window receives it only after
			// every control and the dependencies have been added.
			oXForm.UID_CODE = this.UID_CODE;
			oXForm.DbName = this.DbName;

			// 放內容物進入表單
				objZNDESKTM_UID_CODE.Name = "Txt_ZNDESKTM_UID_CODE";
				objZNDESKTM_UID_CODE.OnBlurEvents = "";
				// Every fixed control follows the same pattern: a Name, a Length, a STATUS_CODE, a
				// Compulsory flag, a caption from the dictionary, a one-by-one cell on a new line,
				// and an Index.
				objZNDESKTM_UID_CODE.Length = 20;
				objZNDESKTM_UID_CODE.Height = 0;
				objZNDESKTM_UID_CODE.Decimal_Point = 0;
				// The three key fields, UID_CODE, ROLE_CODE and LOGON_ID, carry STATUS_CODE
				// "ADDNEW" and are compulsory. ICON_NAME, LABEL_ID, VURL_CODE and the two check
				// boxes carry "ADDNEW,UPDATE", and the two name fields carry an empty code.
				objZNDESKTM_UID_CODE.STATUS_CODE = "ADDNEW";
				objZNDESKTM_UID_CODE.Compulsory = true;
				objZNDESKTM_UID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UID0_CODE");
				objZNDESKTM_UID_CODE.COLSPAN = 1;
				objZNDESKTM_UID_CODE.ROWSPAN = 1;
				// Fixed controls use indices in steps of 1000, from 102000 up to 114000. CDF
				// controls take their ORDINAL as index, so it decides where they fall among these.
				objZNDESKTM_UID_CODE.Index = 102000;
				objZNDESKTM_UID_CODE.NEW_LINE = true;
				objZNDESKTM_UID_CODE.NEW_CELL = true;
				objZNDESKTM_UID_CODE.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_UID_CODE);
				// The browser is attached after AddObject. Its ACTIVE_FIELD names the column it
				// returns, and its UGET_CODE matches the one set on the text box.
				objZNDESKTM_UID_CODE.Browser = objZNDESKTM_UID_CODEBrw;
				objZNDESKTM_UID_CODEBrw.UGET_CODE = "UID_CODE";
				objZNDESKTM_UID_CODEBrw.Data_Viewer = "";
				objZNDESKTM_UID_CODEBrw.ACTIVE_FIELD = "ZUPRGHDM.UID_CODE";
				// The blur script passes the control's own Name as its third argument. If the Name
				// changes, this string must change with it.
				objZNDESKTM_UID_CODE.OnBlurEvents = "RefreshData('UID_CODE','XREF','Txt_ZNDESKTM_UID_CODE');";
				objZNDESKTM_UID_CODE.UGET_CODE = "UID_CODE";

				objZNDESKTM_DESK_DT.Name = "Txt_ZNDESKTM_DESK_DT";
				objZNDESKTM_DESK_DT.OnBlurEvents = "";
				objZNDESKTM_DESK_DT.Length = 50;
				objZNDESKTM_DESK_DT.Height = 0;
				objZNDESKTM_DESK_DT.Decimal_Point = 0;
				// The DESK_DT key field is hidden, so its value comes only from the entity or the
				// query-string link read in setValue.
				objZNDESKTM_DESK_DT.STATUS_CODE = "HIDDEN";
				objZNDESKTM_DESK_DT.Compulsory = false;
				objZNDESKTM_DESK_DT.Caption = _Captions.Caption(UID_CODE, "lbl_DESK_DT");
				objZNDESKTM_DESK_DT.COLSPAN = 1;
				objZNDESKTM_DESK_DT.ROWSPAN = 1;
				objZNDESKTM_DESK_DT.Index = 103000;
				objZNDESKTM_DESK_DT.NEW_LINE = true;
				objZNDESKTM_DESK_DT.NEW_CELL = true;
				objZNDESKTM_DESK_DT.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_DESK_DT);

				objZNDESKTM_ROLE_CODE.Name = "Txt_ZNDESKTM_ROLE_CODE";
				objZNDESKTM_ROLE_CODE.OnBlurEvents = "";
				objZNDESKTM_ROLE_CODE.Length = 20;
				objZNDESKTM_ROLE_CODE.Height = 0;
				objZNDESKTM_ROLE_CODE.Decimal_Point = 0;
				objZNDESKTM_ROLE_CODE.STATUS_CODE = "ADDNEW";
				objZNDESKTM_ROLE_CODE.Compulsory = true;
				objZNDESKTM_ROLE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_ROLE_CODE");
				objZNDESKTM_ROLE_CODE.COLSPAN = 1;
				objZNDESKTM_ROLE_CODE.ROWSPAN = 1;
				objZNDESKTM_ROLE_CODE.Index = 104000;
				objZNDESKTM_ROLE_CODE.NEW_LINE = true;
				objZNDESKTM_ROLE_CODE.NEW_CELL = true;
				objZNDESKTM_ROLE_CODE.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_ROLE_CODE);
				objZNDESKTM_ROLE_CODE.Browser = objZNDESKTM_ROLE_CODEBrw;
				objZNDESKTM_ROLE_CODEBrw.UGET_CODE = "ROLE_CODE";
				objZNDESKTM_ROLE_CODEBrw.Data_Viewer = "";
				objZNDESKTM_ROLE_CODEBrw.ACTIVE_FIELD = "ZNROLETM.ROLE_CODE";
				objZNDESKTM_ROLE_CODE.OnBlurEvents = "RefreshData('ROLE_CODE','XREF','Txt_ZNDESKTM_ROLE_CODE');";
				objZNDESKTM_ROLE_CODE.OnBlurEvents = "RefreshData('BXD20180A','VIEW','Txt_ZNDESKTM_ROLE_CODE');";
				objZNDESKTM_ROLE_CODE.UGET_CODE = "ROLE_CODE";

				// The role and user name fields take no part in the four key panel values that
				// getValue writes.
				objVARIABLE_ROLE_NAME01.Name = "Txt_VARIABLE_ROLE_NAME01";
				objVARIABLE_ROLE_NAME01.OnBlurEvents = "";
				objVARIABLE_ROLE_NAME01.Length = 40;
				objVARIABLE_ROLE_NAME01.Height = 0;
				objVARIABLE_ROLE_NAME01.Decimal_Point = 0;
				objVARIABLE_ROLE_NAME01.STATUS_CODE = "";
				objVARIABLE_ROLE_NAME01.Compulsory = false;
				objVARIABLE_ROLE_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_ROLE_NAME01");
				objVARIABLE_ROLE_NAME01.COLSPAN = 1;
				objVARIABLE_ROLE_NAME01.ROWSPAN = 1;
				objVARIABLE_ROLE_NAME01.Index = 105000;
				objVARIABLE_ROLE_NAME01.NEW_LINE = true;
				objVARIABLE_ROLE_NAME01.NEW_CELL = true;
				objVARIABLE_ROLE_NAME01.LINE_REVEAL = false;
				oXForm.AddObject(objVARIABLE_ROLE_NAME01);

				objZNDESKTM_LOGON_ID.Name = "Txt_ZNDESKTM_LOGON_ID";
				objZNDESKTM_LOGON_ID.OnBlurEvents = "";
				objZNDESKTM_LOGON_ID.Length = 12;
				objZNDESKTM_LOGON_ID.Height = 0;
				objZNDESKTM_LOGON_ID.Decimal_Point = 0;
				objZNDESKTM_LOGON_ID.STATUS_CODE = "ADDNEW";
				objZNDESKTM_LOGON_ID.Compulsory = true;
				objZNDESKTM_LOGON_ID.Caption = _Captions.Caption(UID_CODE, "lbl_LOGON_ID");
				objZNDESKTM_LOGON_ID.COLSPAN = 1;
				objZNDESKTM_LOGON_ID.ROWSPAN = 1;
				objZNDESKTM_LOGON_ID.Index = 106000;
				objZNDESKTM_LOGON_ID.NEW_LINE = true;
				objZNDESKTM_LOGON_ID.NEW_CELL = true;
				objZNDESKTM_LOGON_ID.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_LOGON_ID);
				objZNDESKTM_LOGON_ID.Browser = objZNDESKTM_LOGON_IDBrw;
				objZNDESKTM_LOGON_IDBrw.UGET_CODE = "LOGON_ID";
				objZNDESKTM_LOGON_IDBrw.Data_Viewer = "";
				objZNDESKTM_LOGON_IDBrw.ACTIVE_FIELD = "ZNUSERTM.LOGON_ID";
				objZNDESKTM_LOGON_ID.OnBlurEvents = "RefreshData('LOGON_ID','XREF','Txt_ZNDESKTM_LOGON_ID');";
				objZNDESKTM_LOGON_ID.OnBlurEvents = "RefreshData('BXD20179A','VIEW','Txt_ZNDESKTM_LOGON_ID');";
				objZNDESKTM_LOGON_ID.UGET_CODE = "LOGON_ID";

				objVARIABLE_USER_NAME01.Name = "Txt_VARIABLE_USER_NAME01";
				objVARIABLE_USER_NAME01.OnBlurEvents = "";
				objVARIABLE_USER_NAME01.Length = 40;
				objVARIABLE_USER_NAME01.Height = 0;
				objVARIABLE_USER_NAME01.Decimal_Point = 0;
				objVARIABLE_USER_NAME01.STATUS_CODE = "";
				objVARIABLE_USER_NAME01.Compulsory = false;
				objVARIABLE_USER_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_USER_NAME01");
				objVARIABLE_USER_NAME01.COLSPAN = 1;
				objVARIABLE_USER_NAME01.ROWSPAN = 1;
				objVARIABLE_USER_NAME01.Index = 107000;
				objVARIABLE_USER_NAME01.NEW_LINE = true;
				objVARIABLE_USER_NAME01.NEW_CELL = true;
				objVARIABLE_USER_NAME01.LINE_REVEAL = false;
				oXForm.AddObject(objVARIABLE_USER_NAME01);

				objZNDESKTM_ICON_NAME.Name = "Txt_ZNDESKTM_ICON_NAME";
				objZNDESKTM_ICON_NAME.OnBlurEvents = "";
				objZNDESKTM_ICON_NAME.Length = 50;
				objZNDESKTM_ICON_NAME.Height = 0;
				objZNDESKTM_ICON_NAME.Decimal_Point = 0;
				objZNDESKTM_ICON_NAME.STATUS_CODE = "ADDNEW,UPDATE";
				objZNDESKTM_ICON_NAME.Compulsory = false;
				objZNDESKTM_ICON_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_ICON_NAME");
				objZNDESKTM_ICON_NAME.COLSPAN = 1;
				objZNDESKTM_ICON_NAME.ROWSPAN = 1;
				objZNDESKTM_ICON_NAME.Index = 108000;
				objZNDESKTM_ICON_NAME.NEW_LINE = true;
				objZNDESKTM_ICON_NAME.NEW_CELL = true;
				objZNDESKTM_ICON_NAME.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_ICON_NAME);

				objZNDESKTM_LABEL_ID.Name = "Txt_ZNDESKTM_LABEL_ID";
				objZNDESKTM_LABEL_ID.OnBlurEvents = "";
				objZNDESKTM_LABEL_ID.Length = 20;
				objZNDESKTM_LABEL_ID.Height = 0;
				objZNDESKTM_LABEL_ID.Decimal_Point = 0;
				objZNDESKTM_LABEL_ID.STATUS_CODE = "ADDNEW,UPDATE";
				objZNDESKTM_LABEL_ID.Compulsory = false;
				objZNDESKTM_LABEL_ID.Caption = _Captions.Caption(UID_CODE, "lbl_LABEL_ID");
				objZNDESKTM_LABEL_ID.COLSPAN = 1;
				objZNDESKTM_LABEL_ID.ROWSPAN = 1;
				objZNDESKTM_LABEL_ID.Index = 111000;
				objZNDESKTM_LABEL_ID.NEW_LINE = true;
				objZNDESKTM_LABEL_ID.NEW_CELL = true;
				objZNDESKTM_LABEL_ID.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_LABEL_ID);

				objZNDESKTM_VURL_CODE.Name = "Txt_ZNDESKTM_VURL_CODE";
				objZNDESKTM_VURL_CODE.OnBlurEvents = "";
				objZNDESKTM_VURL_CODE.Length = 80;
				objZNDESKTM_VURL_CODE.Height = 0;
				objZNDESKTM_VURL_CODE.Decimal_Point = 0;
				objZNDESKTM_VURL_CODE.STATUS_CODE = "ADDNEW,UPDATE";
				objZNDESKTM_VURL_CODE.Compulsory = false;
				objZNDESKTM_VURL_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_VURL_CODE");
				objZNDESKTM_VURL_CODE.COLSPAN = 1;
				objZNDESKTM_VURL_CODE.ROWSPAN = 1;
				objZNDESKTM_VURL_CODE.Index = 112000;
				objZNDESKTM_VURL_CODE.NEW_LINE = true;
				objZNDESKTM_VURL_CODE.NEW_CELL = true;
				objZNDESKTM_VURL_CODE.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_VURL_CODE);

				// The check boxes get Length 0. Every text box has a positive length.
				objZNDESKTM_AUTO_BIT.Name = "Txt_ZNDESKTM_AUTO_BIT";
				objZNDESKTM_AUTO_BIT.OnBlurEvents = "";
				objZNDESKTM_AUTO_BIT.Length = 0;
				objZNDESKTM_AUTO_BIT.Height = 0;
				objZNDESKTM_AUTO_BIT.Decimal_Point = 0;
				objZNDESKTM_AUTO_BIT.STATUS_CODE = "ADDNEW,UPDATE";
				objZNDESKTM_AUTO_BIT.Compulsory = false;
				objZNDESKTM_AUTO_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_AUTO_BIT");
				objZNDESKTM_AUTO_BIT.COLSPAN = 1;
				objZNDESKTM_AUTO_BIT.ROWSPAN = 1;
				objZNDESKTM_AUTO_BIT.Index = 113000;
				objZNDESKTM_AUTO_BIT.NEW_LINE = true;
				objZNDESKTM_AUTO_BIT.NEW_CELL = true;
				objZNDESKTM_AUTO_BIT.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_AUTO_BIT);

				objZNDESKTM_ACTIVE_BIT.Name = "Txt_ZNDESKTM_ACTIVE_BIT";
				objZNDESKTM_ACTIVE_BIT.OnBlurEvents = "";
				objZNDESKTM_ACTIVE_BIT.Length = 0;
				objZNDESKTM_ACTIVE_BIT.Height = 0;
				objZNDESKTM_ACTIVE_BIT.Decimal_Point = 0;
				objZNDESKTM_ACTIVE_BIT.STATUS_CODE = "ADDNEW,UPDATE";
				objZNDESKTM_ACTIVE_BIT.Compulsory = false;
				objZNDESKTM_ACTIVE_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_ACTIVE_BIT");
				objZNDESKTM_ACTIVE_BIT.COLSPAN = 1;
				objZNDESKTM_ACTIVE_BIT.ROWSPAN = 1;
				objZNDESKTM_ACTIVE_BIT.Index = 114000;
				objZNDESKTM_ACTIVE_BIT.NEW_LINE = true;
				objZNDESKTM_ACTIVE_BIT.NEW_CELL = true;
				objZNDESKTM_ACTIVE_BIT.LINE_REVEAL = false;
				oXForm.AddObject(objZNDESKTM_ACTIVE_BIT);

			// Process must run before ZZCDFS is read in the loop below.
			objZZCDF.Process();

			foreach(VContexts objVContexts in objZZCDF.ZZCDFS)
			{
				AComponent objTmp;
				// CDF_TP_CODE picks the control type: "D" gives a date box, "L" a check box and
				// "N" a float box. Any other value, including an empty one, gives a text box.
				if (objVContexts.getValue("CDF_TP_CODE") == "D")
				{
					objTmp = new WebDateBox();
				}
				else if (objVContexts.getValue("CDF_TP_CODE") == "L")
				{
					objTmp = new WebCheckBox();
				}
				else if (objVContexts.getValue("CDF_TP_CODE") == "N")
				{
					objTmp = new WebFloatBox();
				}
				else
				{
					objTmp = new WebTextBox();
				}

				// The control name is "Txt_CDF_" followed by the definition's CDF_CODE, so a code
				// of "A1" becomes "Txt_CDF_A1".
				objTmp.Name = "Txt_CDF_" + objVContexts.getValue("CDF_CODE");
				objTmp.Length = objVContexts.getInteger("CDF_LENGTH");
				// CDF controls get Height 1, while every fixed control above gets Height 0.
				objTmp.Height = 1;
				objTmp.Decimal_Point = objVContexts.getInteger("DECIMAL_POINT");
				objTmp.STATUS_CODE = objVContexts.getValue("STATUS_CODE");
				// A column that may not be null becomes compulsory, and a nullable column becomes
				// optional.
				objTmp.Compulsory = !objVContexts.getBoolean("COLUMN_NULLABLE");
				if (objVContexts.getValue("LABEL_ID") != "")
				{
					// A definition with a LABEL_ID takes its caption from the dictionary. One
					// without a LABEL_ID shows CDF_NAME01 as it is.
					objTmp.Caption = _Captions.Caption(UID_CODE, objVContexts.getValue("LABEL_ID"));
				}
				else
				{
					objTmp.Caption = objVContexts.getValue("CDF_NAME01");
				}

				objTmp.COLSPAN = 1;
				objTmp.ROWSPAN = 1;
				objTmp.Index = objVContexts.getInteger("ORDINAL");
				objTmp.NEW_LINE = true;
				objTmp.NEW_CELL = true;
				objTmp.LINE_REVEAL = false;
				// Each custom control is kept in _ZZCDFComponents as well as being added to the form,
				// so it can still be reached after the form is built.
				_ZZCDFComponents.Add(objTmp);
				oXForm.AddObject(objTmp);
			}

			// 安全指紋
			if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
			{
				// These captions reach the form only when ZZLOGON_ID passes the SECURITY_CODE
				// access check. NEW_LINE true on the first of each pair puts them two to a line: 1
				// and 2, 3 and 4, 5 and 6, RIGHT and USTAGE, UZADD DATE and USER, UZCHG DATE and
				// USER.
				objZNDESKTM_USECURITY_CODE1.NEW_LINE = true;
				objZNDESKTM_USECURITY_CODE1.Name = "Txt_ZNDESKTM_USECURITY_CODE1";
				objZNDESKTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject(objZNDESKTM_USECURITY_CODE1);

				objZNDESKTM_USECURITY_CODE2.Name = "Txt_ZNDESKTM_USECURITY_CODE2";
				objZNDESKTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(objZNDESKTM_USECURITY_CODE2);

				objZNDESKTM_USECURITY_CODE3.NEW_LINE = true;
				objZNDESKTM_USECURITY_CODE3.Name = "Txt_ZNDESKTM_USECURITY_CODE3";
				objZNDESKTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(objZNDESKTM_USECURITY_CODE3);

				objZNDESKTM_USECURITY_CODE4.Name = "Txt_ZNDESKTM_USECURITY_CODE4";
				objZNDESKTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(objZNDESKTM_USECURITY_CODE4);

				objZNDESKTM_USECURITY_CODE5.NEW_LINE = true;
				objZNDESKTM_USECURITY_CODE5.Name = "Txt_ZNDESKTM_USECURITY_CODE5";
				objZNDESKTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(objZNDESKTM_USECURITY_CODE5);

				objZNDESKTM_USECURITY_CODE6.Name = "Txt_ZNDESKTM_USECURITY_CODE6";
				objZNDESKTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(objZNDESKTM_USECURITY_CODE6);

				objZNDESKTM_USECURITY_RIGHT.NEW_LINE = true;
				objZNDESKTM_USECURITY_RIGHT.Name = "Txt_ZNDESKTM_USECURITY_RIGHT";
				objZNDESKTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objZNDESKTM_USECURITY_RIGHT);

				// Render fills this caption's text from ZZVIEW_STAGEU_CODE.
				objZNDESKTM_USTAGE_CODE.NEW_LINE = false;
				objZNDESKTM_USTAGE_CODE.Name = "Txt_ZNDESKTM_USTAGE_CODE";
				objZNDESKTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(objZNDESKTM_USTAGE_CODE);

				objZNDESKTM_UZADD_DATE.NEW_LINE = true;
				objZNDESKTM_UZADD_DATE.Name = "Txt_ZNDESKTM_UZADD_DATE";
				objZNDESKTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(objZNDESKTM_UZADD_DATE);

				objZNDESKTM_UZADD_USER.Name = "Txt_ZNDESKTM_UZADD_USER";
				objZNDESKTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(objZNDESKTM_UZADD_USER);

				objZNDESKTM_UZCHG_DATE.NEW_LINE = true;
				objZNDESKTM_UZCHG_DATE.Name = "Txt_ZNDESKTM_UZCHG_DATE";
				objZNDESKTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(objZNDESKTM_UZCHG_DATE);

				objZNDESKTM_UZCHG_USER.Name = "Txt_ZNDESKTM_UZCHG_USER";
				objZNDESKTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(objZNDESKTM_UZCHG_USER);

			}

			// Added with AddObject rather than AuthObject, outside the permission block.
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			// Index 102002 places this hidden field right after the UID code field, which has
			// index 102000, and before the DESK_DT field at 103000.
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

			objZNDESKTM_XUID_CODE.NEW_LINE = true;
			objZNDESKTM_XUID_CODE.Name = "Txt_ZNDESKTM_XUID_CODE";
			objZNDESKTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			// The caption text is fixed to the page code itself. It is added through AuthObject
			// but outside the permission check.
			objZNDESKTM_XUID_CODE.Text = "UID02145A";
			oXForm.AuthObject(objZNDESKTM_XUID_CODE);


			// 有相依情形，動態面板
			objXDepend.Process();
			// Dependencies are added only after every control, including the CDF and caption
			// controls, is on the form.
			oXForm.AddXDepend(objXDepend.Depends);

			// The form is handed to the window only once it is complete.
			oWindow.AddWebForm(oXForm);


			// -----------------------
			// WxfLookUp 設定工具
			// -----------------------
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;

			// This is the list panel for the page. Its own OnInit runs before WxfLook_Up is set.
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = this.UID_CODE; 
			_WebCellsPanel.USQL_CODE = "QID02145A";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName;
			_WebCellsPanel.PageSize = 15;
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			// The panel is added only when it has a non-empty USQL_CODE. Render checks the same
			// condition before adding any filter.
			if (_WebCellsPanel.USQL_CODE != "") 
			{
				oWindow.AddWxfPanel(_WebCellsPanel);
			}

			oWindow.DbName = DbName;
			// The window is initialised last, after it has received the panels, the lookup, the
			// form and the list panel.
			oWindow.OnInit(objHttpContext);


		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			// The list panel's view status and the current stage go into the panels before the
			// window renders them.
			objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;


			// -----------------------
			// 工具 BTNS 元件
			// -----------------------
			dbToolbar objtoolbar = new dbToolbar();
			// The buttons are built from the entity's DATA_STATUS_CODE, not from this class's
			// DATA_STATUS_CODE property. The entity therefore needs to be set before Render.
			objtoolbar.BTNS_CODE = "BASIC;";
			objtoolbar.UID_CODE = this.UID_CODE;
			objtoolbar.Trans = Trans;
			objtoolbar.DATA_STATUS_CODE = _UID02145AEntity.DATA_STATUS_CODE;
			objtoolbar.Process();
			objWebBTNS = objtoolbar.XWebBTNS;

			ZZBTNS objFUNS = new ZZBTNS();
			objFUNS.BTNS_CODE = "UID02145A_FUNS;Basic_VFS";
			objFUNS.UID_CODE = this.UID_CODE;
			objFUNS.BTN_CLASS_CODE = "FUNS";
			objFUNS.Trans = Trans;
			objFUNS.DATA_STATUS_CODE = _UID02145AEntity.DATA_STATUS_CODE;
			objFUNS.Process();
			if (objFUNS.BTNS != null)
			{
			}
			ZZBTNS objPRINT = new ZZBTNS();
			objPRINT.BTNS_CODE = "ADVANCE;UID02145A";
			objPRINT.UID_CODE = this.UID_CODE;
			objPRINT.BTN_CLASS_CODE = "PRINT";
			objPRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			objPRINT.Trans = Trans;
			objPRINT.DATA_STATUS_CODE = _UID02145AEntity.DATA_STATUS_CODE;
			objPRINT.Process();
			if (objPRINT.BTNS != null)
			{
			}
			// Only the BASIC toolbar's buttons are passed to the window here.
			oWindow.AddToolBar(objWebBTNS);


			// Shows the current stage in the stage caption whenever that caption is on the form.
			objZNDESKTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;


			// Written back so that the next request's OnInit reads the same view codes from the
			// store.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;

			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

			_WebCellsPanel.Trans = Trans;

			// 檢查是否為新加的狀態
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = this.ZZEventArgs;
			// Gives the list panel the entity's PK_DATA as its pointer value.
			_WebCellsPanel.Pointer_Value = _UID02145AEntity.PK_DATA;

			if (_WebCellsPanel.USQL_CODE != "") 
			{
				// A filter is added only when both an option and search text are present. The
				// option text picks one of three cases.
				if (_WebOption.Text != "" && _WebLookup.Text != "")
				{
					// Builds a column list with a leading semicolon. After two appends it reads
					// ";ZNDESKTM.UID_CODE;ZNDESKTM.DESK_DT", and all seven columns end up in it.
					string sLookup = "";
					sLookup += ";ZNDESKTM.UID_CODE";
					sLookup += ";ZNDESKTM.DESK_DT";
					sLookup += ";ZNDESKTM.ROLE_CODE";
					sLookup += ";ZNDESKTM.LOGON_ID";
					sLookup += ";ZNDESKTM.ICON_NAME";
					sLookup += ";ZNDESKTM.LABEL_ID";
					sLookup += ";ZNDESKTM.VURL_CODE";
					ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					// Option text that already contains a semicolon is passed through as a column
					// list under the any-column label.
					if (_WebOption.Text.IndexOf(";") >= 0)
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
					}
					else if(_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
					{
						// The any-column entry is expanded into the fixed seven-column list.
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", sLookup, _WebLookup.Text);
					}
					else
					{
						// A single column goes through with an empty label. For example, option
						// "ZNDESKTM.ROLE_CODE" with search text "ADM" gives AddXWhereClause("",
						// "ZNDESKTM.ROLE_CODE", "ADM").
						_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
					}
				}
			}
			// Runs after the view codes, event arguments, pointer and any filter are set, because
			// it reads them.
			_WebCellsPanel.Process();




			// The window receives the status store only after this method has written the view
			// codes into it.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = UID_CODE;
			oWindow.Template = "";


			oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
			// The window writes all the collected panels, form, toolbar and list panel to the
			// writer.
			oWindow.Render(objTextWriter);

			return;
		}

		#region 內容值

		/// <summary>
		/// Entity
		/// </summary>
		public UID02145AE Entity
		{
			// Replacing the entity changes what setValue fills, what getValue shows and which
			// DATA_STATUS_CODE and PK_DATA Render uses.
			get { return _UID02145AEntity; }
			set { _UID02145AEntity = value; }
		}

		/// <summary>
		/// ZZLookup
		/// </summary>
		public string ZZLookup
		{
			// Search text for the quick search. Render adds a filter only when both this and
			// ZZWebOption are non-empty.
			get { return _WebLookup.Text; }
			set { _WebLookup.Text = value; }
		}

		/// <summary>
		/// ZZWebOption
		/// </summary>
		public string ZZWebOption
		{
			// The chosen option: an any-column entry, a semicolon-separated column list or a
			// single column, as Render tells them apart.
			get { return _WebOption.Text; }
			set { _WebOption.Text = value; }
		}

		/// <summary>
		/// 包含前端後傳值
		/// </summary>
		public WebPanels ZZPanels
		{
			// OnInit replaces this with the dbTab panels, so a value set before OnInit does not
			// survive it.
			get { return objWebPanels; }
			set { objWebPanels = value; }
		}

		/// <summary>
		/// 連結的資料庫
		/// </summary>
		public string DbName
		{
			// OnInit overwrites this with ZZGeneral.DbName() before it creates Trans.
			get { return _DbName; }
			set { _DbName = value; }
		}

		/// <summary>
		/// HTTP SessionId, 
		/// </summary>
		public string ZZLiveBlock
		{
			// OnInit overwrites this from the status store and then reads the live session values
			// through it.
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}

		//=======================================================
		/// <summary>
		/// 改成 ASP.NET 時
		/// </summary>
		public string ZZLOGON_ID
		{
			// Set in OnInit from the live block and used there for the SECURITY_CODE access check.
			get { return _ZZLOGON_ID; }
			set { _ZZLOGON_ID = value; }
		}

		//========================================================

		/// <summary>
		/// HTTP ZZEventOpts, 
		/// </summary>
		public string ZZEventOpts
		{
			get { return _ZZEventOpts; }
			set { _ZZEventOpts = value; }
		}

		/// <summary>
		/// ZZVIEW_STATUS_CODE, 
		/// </summary>
		public string ZZVIEW_STATUS_CODE
		{
			// Read from the status store in OnInit and written back to it in Render. Render also
			// passes it to the window and the list panel.
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}

		/// <summary>
		/// ZZVIEW_STAGEU_CODE, 
		/// </summary>
		public string ZZVIEW_STAGEU_CODE
		{
			get { return _ZZVIEW_STAGEU_CODE; }
			set { _ZZVIEW_STAGEU_CODE = value; }
		}

		/// <summary>
		/// ZZEventStatus, 
		/// </summary>
		public string ZZEventStatus
		{
			get { return _ZZEventStatus; }
			set { _ZZEventStatus = value; }
		}

		/// <summary>
		/// ZZEventStage, 
		/// </summary>
		public string ZZEventStage
		{
			get { return _ZZEventStage; }
			set { _ZZEventStage = value; }
		}

		/// <summary>
		/// ZZEventArgs, 
		/// </summary>
		public string ZZEventArgs
		{
			// Read from the status store in OnInit and handed to the list panel in Render.
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}

		/// <summary>
		/// 使用者語系
		/// </summary>
		public string LOGON_LANG
		{
			// Taken from the status store first, falling back to the live block when that is
			// empty. The window receives it in OnInit.
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}

		/// <summary>
		/// 檔案上傳、下載類別
		/// </summary>
		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		/// <summary>
		/// 控制按鈕類別
		/// </summary>
		public string DATA_STATUS_CODE
		{
			// Starts as "NONE". The toolbars read the entity's status instead of this one.
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}
		#endregion

	}
}
