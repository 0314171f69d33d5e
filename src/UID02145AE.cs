/*
 * Holds one record's values as an entity object. Properties marked with AttributeMapping name a
 * column in ZNDESKTM, or in VARIABLE for ROLE_NAME01 and USER_NAME01; the rest are plain state
 * with no mapping. Every backing field starts with a non-null value, so a new instance can be read
 * and compared without null checks. The UI action passes instances to and from its model and
 * commits only when Exceptions is empty. It copies a retrieved instance to the view only when
 * DATA_STATUS_CODE is "Verified", and PICKUP reads the key text that PK_DATA builds.
 */
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;

namespace Ixlelin.UserPanel
{
	public class UID02145AE : EntityObject
	{

		/// <summary>
		/// Mapped string fields start as an empty string rather than null, so reading any of them
		/// on a new instance never yields null.
		/// </summary>
		private string _UID_CODE="";
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="UID_CODE")]
		public string UID_CODE {
			get{ return _UID_CODE;} 
			set{ _UID_CODE =value;} 
		}
		
		private string _DESK_DT="";
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="DESK_DT")]
		public string DESK_DT {
			get{ return _DESK_DT;} 
			set{ _DESK_DT =value;} 
		}
		
		private string _ROLE_CODE="";
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="ROLE_CODE")]
		public string ROLE_CODE {
			get{ return _ROLE_CODE;} 
			set{ _ROLE_CODE =value;} 
		}

        private string _ROLE_NAME01 = "";
        /// <summary>
        /// Mapped to VARIABLE rather than ZNDESKTM; the UI's any-column lookup list names only
        /// ZNDESKTM columns, so this value is not among the columns searched there.
        /// </summary>
        [AttributeMapping(TableName = "VARIABLE", ColumnName = "ROLE_NAME01")]
        public string ROLE_NAME01
        {
            get { return _ROLE_NAME01; }
            set { _ROLE_NAME01 = value; }
        }

        private string _LOGON_ID="";
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="LOGON_ID")]
		public string LOGON_ID {
			get{ return _LOGON_ID;} 
			set{ _LOGON_ID =value;} 
		}

        private string _USER_NAME01 = "";
        [AttributeMapping(TableName = "VARIABLE", ColumnName = "USER_NAME01")]
        public string USER_NAME01
        {
            get { return _USER_NAME01; }
            set { _USER_NAME01 = value; }
        }

        private string _ICON_NAME="";
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="ICON_NAME")]
		public string ICON_NAME {
			get{ return _ICON_NAME;} 
			set{ _ICON_NAME =value;} 
		}
		
		private string _LABEL_ID="";
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="LABEL_ID")]
		public string LABEL_ID {
			get{ return _LABEL_ID;} 
			set{ _LABEL_ID =value;} 
		}
		
		private string _VURL_CODE="";
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="VURL_CODE")]
		public string VURL_CODE {
			get{ return _VURL_CODE;} 
			set{ _VURL_CODE =value;} 
		}
		
		/// <summary>
		/// Both flags stay false until a load or a caller sets them.
		/// </summary>
		private bool _AUTO_BIT=false;
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="AUTO_BIT")]
		public bool AUTO_BIT {
			get{ return _AUTO_BIT;} 
			set{ _AUTO_BIT =value;} 
		}
		
		private bool _ACTIVE_BIT=false;
		[AttributeMapping(TableName="ZNDESKTM",ColumnName="ACTIVE_BIT")]
		public bool ACTIVE_BIT {
			get{ return _ACTIVE_BIT;} 
			set{ _ACTIVE_BIT =value;} 
		}
		
		
		/// <summary>
		/// A public field created empty for each instance; every UI handler tests its Count against
		/// 0 to decide whether to commit, then hands this same list to the view.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
	
		private string _DATA_ATVT_CODE="";
		public string DATA_ATVT_CODE
		{
		  	get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE=value; }
		}

		/// <summary>
		/// Starts as "Unproven". OnRetrieve moves a returned entity into the view only when this
		/// reads "Verified", so an entity that is never marked leaves the view's earlier entity in
		/// place.
		/// </summary>
		private string _DATA_STATUS_CODE="Unproven";
		public string DATA_STATUS_CODE
		{
		  	get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE=value; }
		}
		
		private string _ATVT_CODE="";
		public string ATVT_CODE
		{
		  	get { return _ATVT_CODE; }
			set { _ATVT_CODE=value; }
		}

		private string _P_DATA="";
		public string P_DATA
		{
		  	get { return _P_DATA; }
			set { _P_DATA=value; }
		}	
		
		
		/// <summary>
		/// Created for each instance so Wxf is non-null by default; the setter accepts any
		/// replacement.
		/// </summary>
		private Wxf _Wxf=new Wxf();
		
		public Wxf Wxf
		{
			get {return _Wxf;}
			set {_Wxf=value;}
		}
	
		/// <summary>
		/// Key text for PICKUP: "DESK_DT=" plus the key, Base64-encoded. For example, DESK_DT "X"
		/// encodes "DESK_DT=X". PICKUP splits on '=' and decodes, so the name must stay DESK_DT.
		/// </summary>
		public string PK_DATA
		{
		  	get{
					return ZZGeneral.Base64Encoder("DESK_DT=" + DESK_DT);
			   }
		}	
			
		
		/// <summary>
		/// The six security codes, the right value and the audit fields below carry no
		/// AttributeMapping, unlike the columns above.
		/// </summary>
		private string _USECURITY_CODE1="";
		public string USECURITY_CODE1
		{
		  	get { return _USECURITY_CODE1; }
			set { _USECURITY_CODE1=value; }
		}
		
		private string _USECURITY_CODE2="";
		public string USECURITY_CODE2
		{
		  	get { return _USECURITY_CODE2; }
			set { _USECURITY_CODE2=value; }
		}
		
		private string _USECURITY_CODE3="";
		public string USECURITY_CODE3
		{
		  	get { return _USECURITY_CODE3; }
			set { _USECURITY_CODE3=value; }
		}
		
		private string _USECURITY_CODE4="";
		public string USECURITY_CODE4
		{
		  	get { return _USECURITY_CODE4; }
			set { _USECURITY_CODE4=value; }
		}
		
		private string _USECURITY_CODE5="";
		public string USECURITY_CODE5
		{
		  	get { return _USECURITY_CODE5; }
			set { _USECURITY_CODE5=value; }
		}
		
		private string _USECURITY_CODE6="";
		public string USECURITY_CODE6
		{
		  	get { return _USECURITY_CODE6; }
			set { _USECURITY_CODE6=value; }
		}
		
		
		/// <summary>
		/// Defaults to 50 rather than 0 when nothing sets it.
		/// </summary>
		private int _USECURITY_RIGHT=50;
		public int USECURITY_RIGHT
		{
		  	get { return _USECURITY_RIGHT; }
			set { _USECURITY_RIGHT=value; }
		}
		
		
		private string _UZADD_DATE="";
		public string UZADD_DATE
		{
		  	get { return _UZADD_DATE; }
			set { _UZADD_DATE=value; }
		}

		private string _UZADD_USER="";
		public string UZADD_USER
		{
		  	get { return _UZADD_USER; }
			set { _UZADD_USER=value; }
		}
											
		private string _UZCHG_DATE="";
		public string UZCHG_DATE
		{
		  	get { return _UZCHG_DATE; }
			set { _UZCHG_DATE=value; }
		}

		private string _UZCHG_USER="";
		public string UZCHG_USER
		{
		  	get { return _UZCHG_USER; }
			set { _UZCHG_USER=value; }
		}
	}
}
