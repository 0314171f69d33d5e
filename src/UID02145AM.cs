/*
 * Business logic for records in the ZNDESKTM table, keyed by DESK_DT: checking codes, filling
 * defaults, a grid search, moving from record to record, and adding, updating and deleting. Errors
 * never leave as exceptions. Each method adds LogisticException items to the entity's Exceptions
 * list and returns the same entity, so callers must check Exceptions.Count. Initialize has to run
 * first: it passes the base class's ZZLiveBlock, Trans and ZZLOGON_ID to the helper objects.
 * AddNew and Update run Verify before writing, then fill role and user names from their tables.
 * The query fields and the permission helper's TABLE_NAME are shared and reassigned on every
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
  #region UID02145AM---
  public class UID02145AM : BLogic
  {
    /// <summary>
    /// Passed as the source tag on every ZZTrace.Debug call in this class.
    /// </summary>
    private const string ZFILE_NAME = "UID02145AM";
    private const string IXLELIN_EDITION = "MIN";
    /// <summary>
    /// Shared query builder, rebuilt from scratch before every lookup; its contents only hold for
    /// the query being built at that moment.
    /// </summary>
    private CriteriaRetrieve objRetrieveEntity;
    /// <summary>
    /// Result of the last untyped retrieve. Lookups set Top to 1 and read only index 0.
    /// </summary>
    private List<EntityObject> objEntityContainer;
    /// <summary>
    /// Root condition of objRetrieveEntity. Navigation filters and permission filters are both
    /// added to this same object, so it must be created before either.
    /// </summary>
    private Condition objCondition;

    /// <summary>
    /// 세션 기본정보 관리를 위한 객체 변수
    /// </summary>
    private ZZDefault objDefault = new ZZDefault();
    /// <summary>
    /// Its TABLE_NAME is reassigned before most condition calls and keeps the last value set. The
    /// order of calls, within a method and across methods, therefore decides which table's rules a
    /// later call uses.
    /// </summary>
    private ZZDataPermission _DataPermission = new ZZDataPermission();
    /// <summary>
    /// Checks per-action rights for screen UID02145A. Every data method except Verify, Default and
    /// UserDefine calls it first and returns at once when it fails.
    /// </summary>
    private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
    /// <summary>
    /// Read only in Retrieves, for the ZZOrderByAsc flag that decides which direction counts as
    /// next.
    /// </summary>
    private ZZSetting _Setting = new ZZSetting();
    /// <summary>
    /// Turns the audit DateTime values into the string fields UZADD_DATE and UZCHG_DATE.
    /// </summary>
    private XConvert _Convert = new XConvert();
     
    /// <summary>
    /// Only the screen code is set here. The session, transaction and logon ID reach the helpers in
    /// Initialize, which must be called before any other method.
    /// </summary>
    public UID02145AM()
    {
      objDefault.UID_CODE = "UID02145A";
    }

    /// <summary>
    /// Hands the base class's live block, transaction and logon ID to each helper. A helper used
    /// before this call runs without them, so call this after those base members are set.
    /// </summary>
    public void Initialize()
    {
      objDefault.ZZLiveBlock = this.ZZLiveBlock; 
      objDefault.Trans = this.Trans;
      objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

      _Convert.ZZLiveBlock = this.ZZLiveBlock;
      _Convert.Trans = this.Trans;
      
      _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
      _DataPermission.Trans = this.Trans;
      // TABLE_NAME must be set before DataAccessRight, which works out access rights for the table
      // named at that moment. Here that is ZNDESKTM.
      _DataPermission.TABLE_NAME = "ZNDESKTM";
      _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
      _DataPermission.DataAccessRight();

      _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
      _DocsPermission.Trans = this.Trans;

      _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
      _Setting.Trans = this.Trans;
    }

    /// <summary>
    /// Checks that UID_CODE, ROLE_CODE and LOGON_ID are present and that each one exists. Each
    /// present code is looked up with Top 1 under the permission filter for its own table. A
    /// missing code gives DataMiss; an absent or unverified row gives DataNotFd carrying the code.
    /// A found code is replaced by the stored value. For example, ROLE_CODE "" gives one DataMiss
    /// and no lookup, while ROLE_CODE "R9" with no row gives one DataNotFd with value "R9".
    /// </summary>
    public UID02145AE Verify(UID02145AE _Entity)
    {
      // DESK_DT must not be null, since Trim on a null string throws NullReferenceException before
      // any check runs.
      _Entity.DESK_DT = _Entity.DESK_DT.Trim();

      if (Util.IsNullOrEmpty(_Entity.UID_CODE))
      {
        _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataMiss", ""));
      }
      if (Util.IsNullOrEmpty(_Entity.ROLE_CODE))
      {
        _Entity.Exceptions.Add(new LogisticException("ROLE_CODE", "DataMiss", ""));
      }
      if (Util.IsNullOrEmpty(_Entity.LOGON_ID))
      {
        _Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss", ""));
      }


      // The lookup runs only for a present code, so a missing code gets only DataMiss, never
      // DataNotFd as well.
      if (!Util.IsNullOrEmpty(_Entity.UID_CODE))
      {
        objRetrieveEntity = new CriteriaRetrieve(typeof(ZUPRGHDMEntity));
        objRetrieveEntity.Top = 1;
        objCondition = objRetrieveEntity.NewCondition();
        objCondition.Equals("UID_CODE", _Entity.UID_CODE);
        // The table name is switched before AccessCondition so the filter follows ZUPRGHDM rules.
        // It stays on ZUPRGHDM until the next assignment.
        _DataPermission.TABLE_NAME = "ZUPRGHDM";   
        _DataPermission.AccessCondition(objCondition);

        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
        if (objEntityContainer.Count == 0)
        {
          _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataNotFd", _Entity.UID_CODE));
        }
        else
        {
          ZUPRGHDMEntity _ZUPRGHDM = (ZUPRGHDMEntity)objEntityContainer[0];
          // A returned row that is not Verified is reported the same way as no row at all.
          if (_ZUPRGHDM.Verified)
          {
            // The stored value overwrites the caller's, so the entity carries the code as the
            // database holds it.
            _Entity.UID_CODE = _ZUPRGHDM.UID_CODE;
          }
          else
          {
            _Entity.Exceptions.Add(new LogisticException("UID_CODE", "DataNotFd", _Entity.UID_CODE));
          }
        }
      }
      if (!Util.IsNullOrEmpty(_Entity.ROLE_CODE))
      {
        objRetrieveEntity = new CriteriaRetrieve(typeof(ZNROLETMEntity));
        objRetrieveEntity.Top = 1;
        objCondition = objRetrieveEntity.NewCondition();
        objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
        _DataPermission.TABLE_NAME = "ZNROLETM";   
        _DataPermission.AccessCondition(objCondition);

        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
        if (objEntityContainer.Count == 0)
        {
          _Entity.Exceptions.Add(new LogisticException("ROLE_CODE", "DataNotFd", _Entity.ROLE_CODE));
        }
        else
        {
          ZNROLETMEntity _ZNROLETM = (ZNROLETMEntity)objEntityContainer[0];
          if (_ZNROLETM.Verified)
          {
            _Entity.ROLE_CODE = _ZNROLETM.ROLE_CODE;
          }
          else
          {
            _Entity.Exceptions.Add(new LogisticException("ROLE_CODE", "DataNotFd", _Entity.ROLE_CODE));
          }
        }
      }
      if (!Util.IsNullOrEmpty(_Entity.LOGON_ID))
      {
        objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
        objRetrieveEntity.Top = 1;
        objCondition = objRetrieveEntity.NewCondition();
        objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
        _DataPermission.TABLE_NAME = "ZNUSERTM";   
        _DataPermission.AccessCondition(objCondition);

        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
        if (objEntityContainer.Count == 0)
        {
          _Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataNotFd", _Entity.LOGON_ID));
        }
        else
        {
          ZNUSERTMEntity _ZNUSERTM = (ZNUSERTMEntity)objEntityContainer[0];
          if (_ZNUSERTM.Verified)
          {
            _Entity.LOGON_ID = _ZNUSERTM.LOGON_ID;
          }
          else
          {
            _Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataNotFd", _Entity.LOGON_ID));
          }
        }
      }
      return _Entity;
    }

    /// <summary>
    /// Checks every entity in input order, with no early stop. Each keeps its own errors. The
    /// result is a new list holding the same instances Verify returned.
    /// </summary>
    public List<UID02145AE> Verify(List<UID02145AE> _Entitys)
    {
      List<UID02145AE> _ReturnEntitys = new List<UID02145AE>();
      foreach(UID02145AE _Entity in _Entitys)
      {
         _ReturnEntitys.Add(Verify(_Entity));
      }
      return _ReturnEntitys;
    }

    /// <summary>
    /// Each field is passed to objDefault.getDefault together with its current value, and the
    /// returned value replaces the field. No checks or lookups happen here.
    /// </summary>
    public UID02145AE Default(UID02145AE _Entity)
    {
      _Entity.UID_CODE = objDefault.getDefault("UID_CODE", _Entity.UID_CODE);
      _Entity.DESK_DT = objDefault.getDefault("DESK_DT", _Entity.DESK_DT);
      _Entity.ROLE_CODE = objDefault.getDefault("ROLE_CODE", _Entity.ROLE_CODE);
      _Entity.ROLE_NAME01 = objDefault.getDefault("ROLE_NAME01", _Entity.ROLE_NAME01);
      _Entity.LOGON_ID = objDefault.getDefault("LOGON_ID", _Entity.LOGON_ID);
      _Entity.USER_NAME01 = objDefault.getDefault("USER_NAME01", _Entity.USER_NAME01);
      _Entity.ICON_NAME = objDefault.getDefault("ICON_NAME", _Entity.ICON_NAME);
      _Entity.LABEL_ID = objDefault.getDefault("LABEL_ID", _Entity.LABEL_ID);
      _Entity.VURL_CODE = objDefault.getDefault("VURL_CODE", _Entity.VURL_CODE);
      _Entity.AUTO_BIT = objDefault.getDefault("AUTO_BIT", _Entity.AUTO_BIT);
      _Entity.ACTIVE_BIT = objDefault.getDefault("ACTIVE_BIT", _Entity.ACTIVE_BIT);
      return _Entity;
    }

    /// <summary>
    /// Applies Default to each entity in order and collects the results in a new list.
    /// </summary>
    public List<UID02145AE> Default(List<UID02145AE> _Entitys)
    {
      List<UID02145AE> _ReturnEntitys = new List<UID02145AE>();
      foreach(UID02145AE _Entity in _Entitys)
      {
         _ReturnEntitys.Add(Default(_Entity));
      }
      return _ReturnEntitys;
    }

    /// <summary>
    /// Builds the grid query QID02145A through ZZSQLStatement and adds up to three filter pairs
    /// from T1/V1, T2/V2 and T3/V3 in the event data. It then reads the rows into a Wxf structure
    /// attached to the entity. For each row, PK_DATA is built from the columns that ZZCOLUMN marks
    /// as primary key.
    /// </summary>
    public UID02145AE Search(XEventArgs objEventArgs, UID02145AE _Entity)
    {
      //-----------------------------------------------//
      // 1.ACTION Access right  ------------------//
      //-----------------------------------------------//
      if (!_DocsPermission.AccessRight("UID02145A", ZZLOGON_ID, "ACCESS"))
      {
        // Returns before any SQL is built, so Wxf on the entity is left as it was.
        _Entity.Exceptions.Add(new LogisticException("UID02145A", "NotAccessRight", ""));
        return _Entity;        
      }       

      //-----------------------------------------------//
      // 2.Generate SQL ---------------------------------//
      //-----------------------------------------------// 
      ZZSQLStatement oZZSQLStatement = new ZZSQLStatement();       
      oZZSQLStatement.Trans = this.Trans;
      oZZSQLStatement.UID_CODE = "UID02145A";
      oZZSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
      // The statement is limited to one row more than the page size, while QueryRows below gets
      // objEventArgs.Top itself. With Top 50, the SQL asks for 51 rows and the reader is given 50.
      oZZSQLStatement.Restrict = objEventArgs.Top + 1;
      oZZSQLStatement.Process("QID02145A");

      ZZQLite oZZQLite = oZZSQLStatement.oZZQLite;

      // The first argument is passed empty for all three filter pairs.
      oZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
      oZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
      oZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
      // Make must come after every AddXWhereClause, because SQLStatement is read right after it
      // and has to include all the filters.
      oZZQLite.Make();

      //-----------------------------------------------//
      // 3.Retreive ---------------------------------------//
      //-----------------------------------------------// 

      QueryRows objQueryRows = new QueryRows(Trans);
      objQueryRows.CommandText = oZZQLite.SQLStatement;

      objQueryRows.Top = objEventArgs.Top;
      objQueryRows.Open();

      #region 4.entity에 retreive된 데이터를 복사-- 

      // Columns are declared in AttributeMappings order. The row loop reads values by position in
      // that same order, so the mapping order has to match the column order of the query.
      Wxf objWxf = new Wxf();

      //Declare
      objWxf.XDeclareStart();
      foreach (AttributeMapping objMapping in oZZQLite.AttributeMappings)
      {
        objWxf.XDeclare(objMapping);
      }
      objWxf.XDeclareFinal();

      //Insert
      ZZCOLUMN _ZZCOLUMN = new ZZCOLUMN();
      _ZZCOLUMN.Trans = this.Trans;

      String PK_DATA;
      object objDataValue;
      int i;
      while (!objQueryRows.EOF)
      {
        // Reset per row so keys never carry over from the previous record.
        PK_DATA = "";
        objWxf.AddNew();
        //칼럼값을 WXF 데이터 스트럭처에 입력
        i = 0;
        
        foreach(AttributeMapping objMapping in oZZQLite.AttributeMappings)
        {
          objDataValue = objQueryRows[i];
          objWxf[objMapping.Name] = (objDataValue);
          _ZZCOLUMN.getDefault(objMapping.TableName, objMapping.ColumnName);

          if (_ZZCOLUMN.PK_COLUMN_BIT)
          {
            // Key parts are joined with "|", each one Base64-encoded as "COLUMN=value". Base64
            // output never contains "|", so values holding "|" or "=" still split cleanly. For key
            // columns DESK_DT=A and X=B, the result is Base64("DESK_DT=A") + "|" + Base64("X=B").
            // A null value concatenates as "COLUMN=".
            if (PK_DATA!="") PK_DATA += "|";

            PK_DATA += ZZGeneral.Base64Encoder(objMapping.ColumnName + "=" + objDataValue);
          }
          i++;
        }      
        objWxf.PK_DATA = PK_DATA;     
        // Commits the row into Wxf only once every column and PK_DATA are set.
        objWxf.Update();

        objQueryRows.MoveNext();
      }
      objQueryRows.Close();

      _Entity.Wxf = objWxf;
      #endregion

      return _Entity;
    }

    /// <summary>
    /// Loads one ZNDESKTM record, chosen by objEventArgs.UDEF_CODE: FIRST, LAST, NEXT, PREV,
    /// CANCEL, LOOKUP, ACTIVETAB, or an exact DESK_DT match. Every branch sorts by DESK_DT and only
    /// the first returned row is used. When a row is found, its fields and audit data are copied to
    /// the entity, then ROLE_NAME01 and USER_NAME01 are filled from the role and user tables. An
    /// empty result is reported as DataEOF, DataBOF or DataBlank, or returns quietly, depending on
    /// the action.
    /// </summary>
    public UID02145AE Retrieves(XEventArgs objEventArgs, UID02145AE _Entity)
    {
      //-----------------------------------------------//
      // 1.ACTION Access right  ------------------//
      //-----------------------------------------------//
      if (!_DocsPermission.AccessRight("UID02145A", ZZLOGON_ID, "ACCESS"))
      {
        _Entity.Exceptions.Add(new LogisticException("UID02145A", "NotAccessRight", ""));
        return _Entity;        
      }       

      //-----------------------------------------------//
      // 2.Retreive ---------------------------------------//
      //----------------------------------------------- //  
      //Retreive main entity
      objRetrieveEntity = new CriteriaRetrieve(typeof(ZNDESKTMEntity));
      objRetrieveEntity.Top = objEventArgs.Top;
      objCondition = objRetrieveEntity.NewCondition();

      //Read order by type
      bool bASC = _Setting.getBoolean("ZZOrderByAsc", "YES");

      switch(objEventArgs.UDEF_CODE)
       {
         // FIRST and LAST add no filter. They only flip the sort, so row 0 is the lowest or
         // highest key for the current direction.
         case "FIRST":
           objRetrieveEntity.OrderBy("DESK_DT", bASC);
           break;
         case "LAST":
           objRetrieveEntity.OrderBy("DESK_DT", !bASC);
           break;
         case "NEXT":
           // The P_DATA anchor is used when it is set; only an exactly empty P_DATA falls back to
           // DESK_DT. With bASC true, DESK_DT "D5" and P_DATA "", the condition becomes DESK_DT >
           // "D5" in ascending order, so row 0 is the next key after D5.
           if (_Entity.P_DATA == "")
           {
            if (bASC)
            {
               objCondition.GreaterThan("DESK_DT", _Entity.DESK_DT);
            }
            else
            {
               objCondition.LessThan("DESK_DT", _Entity.DESK_DT);
            }
           }
           else
           {
            if (bASC)
            {
              objCondition.GreaterThan("DESK_DT", _Entity.P_DATA);
            }
            else
            {
              objCondition.LessThan("DESK_DT", _Entity.P_DATA);
            }
           }

           objRetrieveEntity.OrderBy("DESK_DT", bASC);
           break;
        // The comparison and the sort are both reversed, so row 0 is the nearest earlier key. With
        // bASC true and DESK_DT "D5", this asks for DESK_DT < "D5" in descending order, giving D4
        // before D3.
        case "PREV":
          if (bASC)
          {
                  objCondition.LessThan("DESK_DT", _Entity.DESK_DT);
          }
          else
          {
              objCondition.GreaterThan("DESK_DT", _Entity.DESK_DT);
          }
              
          objRetrieveEntity.OrderBy("DESK_DT", !bASC);
         break;
       // No filter: takes the first record in sort order. If the table yields nothing, the entity
       // is still marked Verified further down.
       case "CANCEL":
           objRetrieveEntity.OrderBy("DESK_DT", bASC);
           break;
       case "LOOKUP":
            ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
            ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
            string objLookupColumns    = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
            string objLookupData       = objEventArgs.Data["LOOKUP_DATA"];

            // A ";" is appended before the split, so "A;B" becomes "A;B;" and splits into "A", "B"
            // and "". Each of these items, the empty one included, is passed to Expression with
            // the same LOOKUP_DATA.
            objLookupColumns += ";";
            String[] arrayLookupColumn = objLookupColumns.Split(';');

            Condition objTempCondition;
            for(int forCount=0;forCount<arrayLookupColumn.Length;forCount++)
            {
              string objLookupColumn = arrayLookupColumn[forCount];

              // When the event data holds more than one entry, each column gets its own child
              // condition of objCondition. Otherwise Expression is applied to objCondition
              // directly.
              if (objEventArgs.Data.Count > 1)
              {
                objTempCondition = objCondition.NewCondition();
                objTempCondition.Expression(objLookupColumn, objLookupData);
              }
              else
              {
                objCondition.Expression(objLookupColumn, objLookupData);
              }
            }

            objRetrieveEntity.OrderBy("DESK_DT", bASC);
            break;    
        // With a DESK_DT given, only that exact key can match. With an empty DESK_DT, this behaves
        // like FIRST.
        case "ACTIVETAB":
            if (_Entity.DESK_DT != "") {
              objCondition.Equals("DESK_DT", _Entity.DESK_DT);
            }
            objRetrieveEntity.OrderBy("DESK_DT", bASC);
            break;
        default:
           if (_Entity.DESK_DT != "")
           {
              objCondition.Equals("DESK_DT", _Entity.DESK_DT);
           }
           objRetrieveEntity.OrderBy("DESK_DT", bASC);
           break;
       }

      // The permission filter is added to the same condition after the navigation filters, so both
      // restrict the same query.
      _DataPermission.AccessCondition(objCondition);
      List<ZNDESKTMEntity> _ZNDESKTM = Trans.RetrieveEntitys<ZNDESKTMEntity>(objRetrieveEntity);
      ZZTrace.Debug(ZFILE_NAME, "...123456...[" + _ZNDESKTM.Count);
      //-----------------------------------------------//
      // 3.Return errpr if data not exist              //
      //-----------------------------------------------// 
      if (_ZNDESKTM.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataEOF","DataEOF"));
        return _Entity;
      }
      else if (_ZNDESKTM.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataBOF","DataBOF"));
        return _Entity;
      }
      else if (_ZNDESKTM.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataBlank","DataBlank"));
        return _Entity;
      }
      else if (_ZNDESKTM.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
      {
        return _Entity;
      } 
      else if (_ZNDESKTM.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
      {
        return _Entity;
      }
      else if (_ZNDESKTM.Count == 0)
      {
        if (objEventArgs.UDEF_CODE == "CANCEL")
        {
          _Entity.DATA_STATUS_CODE ="Verified";
        }
        return _Entity;
      }
      else
      {     
         // Only the first row is used, even though Top may let the query return more.
         ZNDESKTMEntity _ZNDESKTM01 = _ZNDESKTM[0];

         ZZTrace.IXLELIN_DEBUG_LOG = true;

         // The names ROLE_NAME01 and USER_NAME01 are not copied from this row. The lookups below
         // fill them from the role and user tables.
         _Entity.UID_CODE = (_ZNDESKTM01.UID_CODE);
         _Entity.DESK_DT = (_ZNDESKTM01.DESK_DT);
         _Entity.ROLE_CODE = (_ZNDESKTM01.ROLE_CODE);
         _Entity.LOGON_ID = (_ZNDESKTM01.LOGON_ID);
         _Entity.ICON_NAME = (_ZNDESKTM01.ICON_NAME);
         _Entity.LABEL_ID = (_ZNDESKTM01.LABEL_ID);
         _Entity.VURL_CODE = (_ZNDESKTM01.VURL_CODE);
         _Entity.AUTO_BIT = (_ZNDESKTM01.AUTO_BIT);
         _Entity.ACTIVE_BIT = (_ZNDESKTM01.ACTIVE_BIT);

         // Audit dates become strings through _Convert; users and security codes are copied as
         // they are.
         _Entity.UZADD_DATE = _Convert.ToDateTimeString(_ZNDESKTM01.ZADD_DATE);
         _Entity.UZADD_USER = _ZNDESKTM01.ZADD_USER;
         _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_ZNDESKTM01.ZCHG_DATE);
         _Entity.UZCHG_USER = _ZNDESKTM01.ZCHG_USER;
         _Entity.USECURITY_CODE1 = _ZNDESKTM01.ZSECURITY_CODE1;
         _Entity.USECURITY_CODE2 = _ZNDESKTM01.ZSECURITY_CODE2;
         _Entity.USECURITY_CODE3 = _ZNDESKTM01.ZSECURITY_CODE3;
         _Entity.USECURITY_CODE4 = _ZNDESKTM01.ZSECURITY_CODE4;
         _Entity.USECURITY_CODE5 = _ZNDESKTM01.ZSECURITY_CODE5;
         _Entity.USECURITY_CODE6 = _ZNDESKTM01.ZSECURITY_CODE6;
       
      }
        ZZTrace.Debug(ZFILE_NAME, "_Entity.ROLE_CODE=" + _Entity.ROLE_CODE);
        // Unlike Verify, a missing or unverified role adds no error here. The code stays as loaded
        // and ROLE_NAME01 keeps its earlier value.
        if (!Util.IsNullOrEmpty(_Entity.ROLE_CODE))
        {
          objRetrieveEntity = new CriteriaRetrieve(typeof(ZNROLETMEntity));
          objRetrieveEntity.Top = 1;
          objCondition = objRetrieveEntity.NewCondition();
          objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
          _DataPermission.TABLE_NAME = "ZNROLETM";          
          _DataPermission.AccessCondition(objCondition);

          objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
          ZZTrace.Debug(ZFILE_NAME, "ZNROLETM" + objEntityContainer.Count);
          if (objEntityContainer.Count > 0)
          {
            ZNROLETMEntity objData = (ZNROLETMEntity)objEntityContainer[0];
            if (objData.Verified)
            {
              _Entity.ROLE_CODE = objData.ROLE_CODE;
              _Entity.ROLE_NAME01 = objData.ROLE_NAME01;
            }
            else
            {
            }
          }
          else
          {
          }
        }
        ZZTrace.Debug(ZFILE_NAME, "_Entity.LOGON_ID=" + _Entity.LOGON_ID);
        // Same rule as the role lookup: USER_NAME01 changes only when a Verified user row is
        // found.
        if (!Util.IsNullOrEmpty(_Entity.LOGON_ID))
        {
          objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
          objRetrieveEntity.Top = 1;
          objCondition = objRetrieveEntity.NewCondition();
          objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
          _DataPermission.TABLE_NAME = "ZNUSERTM";          
          _DataPermission.AccessCondition(objCondition);

          objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
          ZZTrace.Debug(ZFILE_NAME, "ZNUSERTM" + objEntityContainer.Count);
          if (objEntityContainer.Count > 0)
          {
            ZNUSERTMEntity objData = (ZNUSERTMEntity)objEntityContainer[0];
            if (objData.Verified)
            {
              _Entity.LOGON_ID = objData.LOGON_ID;
              _Entity.USER_NAME01 = objData.USER_NAME01;
            }
            else
            {
            }
          }
          else
          {
          }
        }
       // Reached only after a row was found, since every empty result returned above.
       _Entity.DATA_STATUS_CODE ="Verified";
       
      return _Entity;   
    }

    /// <summary>
    /// Checks the ADDNEW right, runs Verify, and takes a new DESK_DT from ZZHDKeyLib. It rejects
    /// the key with DataExist if a row already holds it. Then it stamps audit and security columns,
    /// copies the entity fields, saves, and fills role and user names on the returned entity.
    /// </summary>
    public UID02145AE AddNew(UID02145AE _Entity)
    {
      //-----------------------------------------------//
      // 1.ACTION Access right  ------------------//
      //-----------------------------------------------//
      if (!_DocsPermission.AccessRight("UID02145A", ZZLOGON_ID, "ADDNEW"))
      {
        _Entity.Exceptions.Add(new LogisticException("UID02145A", "NotAddnewRight", ""));
        return _Entity;        
      }       

      _Entity.ATVT_CODE = "ADDNEW";
      // Verify returns the same instance with any errors added. Any error stops the method here,
      // before a key is requested or anything is written.
      _Entity = Verify(_Entity);
      if (_Entity.Exceptions.Count > 0)
      {
        return _Entity;
      }

      ZNDESKTMEntity _ZNDESKTM = new ZNDESKTMEntity();

      //-----------------------------------------------//
      // 1.HDKEY LIB  ---------------------------------//
      //-----------------------------------------------//
      ZZHDKeyLib hdKey = new ZZHDKeyLib();
      hdKey.Trans = Trans;
      hdKey.PREFIX_CODE = "UID02145A";
      hdKey.Process();
      _Entity.DESK_DT = hdKey.DT_NO;

      _ZNDESKTM.DESK_DT = _Entity.DESK_DT;
      // Loads by key into the new object. Verified coming back true means a row with that key
      // already exists.
      Trans.RetrieveEntity(_ZNDESKTM);

      if (_ZNDESKTM.Verified)
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataExist", _Entity.DESK_DT));
        return _Entity;
      }

      //-----------------------------------------------//
      // 2.Audit column   ---------------------------------//
      //-----------------------------------------------//      
      _ZNDESKTM.ZADD_DATE = System.DateTime.Now;
      _ZNDESKTM.ZADD_USER = ZZLOGON_ID;
      // TABLE_NAME is set back to ZNDESKTM because Verify left it on ZNUSERTM. DataAccessRight is
      // then recomputed, so ACCESS_AUTH holds the values for this table.
      _DataPermission.TABLE_NAME = "ZNDESKTM";
      _DataPermission.DataAccessRight();
      // Security codes and the integer SECURITY_RIGHT are taken from the access rights just
      // computed and stored on the new row.
      _ZNDESKTM.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
      _ZNDESKTM.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
      _ZNDESKTM.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
      _ZNDESKTM.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
      _ZNDESKTM.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
      _ZNDESKTM.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
      _ZNDESKTM.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

       _Entity.UZADD_DATE = _Convert.ToDateTimeString(_ZNDESKTM.ZADD_DATE);
       _Entity.UZADD_USER = _ZNDESKTM.ZADD_USER;
       // ZCHG_DATE and ZCHG_USER are not assigned on insert, so the entity receives whatever the
       // new object holds for them.
       _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_ZNDESKTM.ZCHG_DATE);
       _Entity.UZCHG_USER = _ZNDESKTM.ZCHG_USER;
       _Entity.USECURITY_CODE1 = _ZNDESKTM.ZSECURITY_CODE1;
       _Entity.USECURITY_CODE2 = _ZNDESKTM.ZSECURITY_CODE2;
       _Entity.USECURITY_CODE3 = _ZNDESKTM.ZSECURITY_CODE3;
       _Entity.USECURITY_CODE4 = _ZNDESKTM.ZSECURITY_CODE4;
       _Entity.USECURITY_CODE5 = _ZNDESKTM.ZSECURITY_CODE5;
       _Entity.USECURITY_CODE6 = _ZNDESKTM.ZSECURITY_CODE6;


     // Field copy happens after the key check. DESK_DT here is the generated key, not the caller's
     // value.
     _ZNDESKTM.UID_CODE = (_Entity.UID_CODE);
     _ZNDESKTM.DESK_DT = (_Entity.DESK_DT);
     _ZNDESKTM.ROLE_CODE = (_Entity.ROLE_CODE);
     _ZNDESKTM.LOGON_ID = (_Entity.LOGON_ID);
     _ZNDESKTM.ICON_NAME = (_Entity.ICON_NAME);
     _ZNDESKTM.LABEL_ID = (_Entity.LABEL_ID);
     _ZNDESKTM.VURL_CODE = (_Entity.VURL_CODE);
     _ZNDESKTM.AUTO_BIT = (_Entity.AUTO_BIT);
     _ZNDESKTM.ACTIVE_BIT = (_Entity.ACTIVE_BIT);

      // Saved before the name lookups, which only add to the returned entity and never change the
      // stored row.
      Trans.SaveChanges(_ZNDESKTM);
      ZZTrace.Debug(ZFILE_NAME, "_Entity.ROLE_CODE=" + _Entity.ROLE_CODE);
      if (!Util.IsNullOrEmpty(_Entity.ROLE_CODE))
      {
        objRetrieveEntity = new CriteriaRetrieve(typeof(ZNROLETMEntity));
        objRetrieveEntity.Top = 1;
        objCondition = objRetrieveEntity.NewCondition();
        objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
        _DataPermission.TABLE_NAME = "ZNROLETM";        
        _DataPermission.AccessCondition(objCondition);

        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
        ZZTrace.Debug(ZFILE_NAME, "ZNROLETM" + objEntityContainer.Count);
        if (objEntityContainer.Count > 0)
        {
          ZNROLETMEntity objData = (ZNROLETMEntity)objEntityContainer[0];
          if (objData.Verified)
          {
            _Entity.ROLE_CODE = objData.ROLE_CODE;
            _Entity.ROLE_NAME01 = objData.ROLE_NAME01;
          }
          else
          {
          }
        }
        else
        {
        }
      }
      ZZTrace.Debug(ZFILE_NAME, "_Entity.LOGON_ID=" + _Entity.LOGON_ID);
      if (!Util.IsNullOrEmpty(_Entity.LOGON_ID))
      {
        objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
        objRetrieveEntity.Top = 1;
        objCondition = objRetrieveEntity.NewCondition();
        objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
        _DataPermission.TABLE_NAME = "ZNUSERTM";        
        _DataPermission.AccessCondition(objCondition);

        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
        ZZTrace.Debug(ZFILE_NAME, "ZNUSERTM" + objEntityContainer.Count);
        if (objEntityContainer.Count > 0)
        {
          ZNUSERTMEntity objData = (ZNUSERTMEntity)objEntityContainer[0];
          if (objData.Verified)
          {
            _Entity.LOGON_ID = objData.LOGON_ID;
            _Entity.USER_NAME01 = objData.USER_NAME01;
          }
          else
          {
          }
        }
        else
        {
        }
      }
       _Entity.DATA_STATUS_CODE ="Verified";
       
       return _Entity;
    }
    /// <summary>
    /// Checks the UPDATE right and requires DESK_DT, then runs Verify. It loads the record under
    /// the update permission filter, overwrites its fields, stamps change audit, saves, and fills
    /// role and user names. A row that is absent or filtered out by permission gives DataNotFd.
    /// </summary>
    public UID02145AE Update(UID02145AE _Entity)
    {
      //-----------------------------------------------//
      // 1.ACTION Access right  ------------------//
      //-----------------------------------------------//
      if (!_DocsPermission.AccessRight("UID02145A", ZZLOGON_ID, "UPDATE"))
      {
        _Entity.Exceptions.Add(new LogisticException("UID02145A", "NotUpdateRight", ""));
        return _Entity;        
      }       
 
      _Entity.ATVT_CODE = "UPDATE";

      // key verify
      if (_Entity.DESK_DT == "")
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataMiss", ""));
      }
      _Entity = Verify(_Entity);
      if (_Entity.Exceptions.Count > 0)
      {
        return _Entity;
      }

      //-----------------------------------------------//
      // 1.Retrieve with update permission -----------------//
      //-----------------------------------------------//          
      objRetrieveEntity = new CriteriaRetrieve(typeof(ZNDESKTMEntity));
      objCondition = objRetrieveEntity.NewCondition();
      objCondition.Equals("DESK_DT", _Entity.DESK_DT);      
      _DataPermission.TABLE_NAME = "ZNDESKTM";
      // UpdateCondition restricts the query to rows the user may update. A row outside those
      // rights cannot be told apart from a missing one.
      _DataPermission.UpdateCondition(objCondition);

      EntityObject objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
      //-----------------------------------------------//
      // 2.Excute update command                       //
      //-----------------------------------------------// 
      if (objEntityObject != null)
      {
        ZNDESKTMEntity _ZNDESKTM = (ZNDESKTMEntity)objEntityObject;
        if (_ZNDESKTM.Verified)
        {
          //Audit column
          _ZNDESKTM.ZCHG_DATE = System.DateTime.Now;
          _ZNDESKTM.ZCHG_USER = ZZLOGON_ID;

          _ZNDESKTM.UID_CODE = (_Entity.UID_CODE);
          // Reassigned with the same key it was found by, so the row's identity does not change.
          _ZNDESKTM.DESK_DT = (_Entity.DESK_DT);
          _ZNDESKTM.ROLE_CODE = (_Entity.ROLE_CODE);
          _ZNDESKTM.LOGON_ID = (_Entity.LOGON_ID);
          _ZNDESKTM.ICON_NAME = (_Entity.ICON_NAME);
          _ZNDESKTM.LABEL_ID = (_Entity.LABEL_ID);
          _ZNDESKTM.VURL_CODE = (_Entity.VURL_CODE);
          _ZNDESKTM.AUTO_BIT = (_Entity.AUTO_BIT);
          _ZNDESKTM.ACTIVE_BIT = (_Entity.ACTIVE_BIT);

          //Apply  
          Trans.SaveChanges(_ZNDESKTM);
          ZZTrace.Debug(ZFILE_NAME, "_Entity.ROLE_CODE=" + _Entity.ROLE_CODE);
          if (!Util.IsNullOrEmpty(_Entity.ROLE_CODE))
          {
            objRetrieveEntity = new CriteriaRetrieve(typeof(ZNROLETMEntity));
            objRetrieveEntity.Top = 1;
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("ROLE_CODE", _Entity.ROLE_CODE);
            _DataPermission.TABLE_NAME = "ZNROLETM";            
            _DataPermission.AccessCondition(objCondition);

            objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "ZNROLETM" + objEntityContainer.Count);
            if (objEntityContainer.Count > 0)
            {
              ZNROLETMEntity objData = (ZNROLETMEntity)objEntityContainer[0];
              if (objData.Verified)
              {
                _Entity.ROLE_CODE = objData.ROLE_CODE;
                _Entity.ROLE_NAME01 = objData.ROLE_NAME01;
              }
              else
              {
              }
            }
            else
            {
            }
          }
          ZZTrace.Debug(ZFILE_NAME, "_Entity.LOGON_ID=" + _Entity.LOGON_ID);
          if (!Util.IsNullOrEmpty(_Entity.LOGON_ID))
          {
            objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
            objRetrieveEntity.Top = 1;
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
            _DataPermission.TABLE_NAME = "ZNUSERTM";            
            _DataPermission.AccessCondition(objCondition);

            objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "ZNUSERTM" + objEntityContainer.Count);
            if (objEntityContainer.Count > 0)
            {
              ZNUSERTMEntity objData = (ZNUSERTMEntity)objEntityContainer[0];
              if (objData.Verified)
              {
                _Entity.LOGON_ID = objData.LOGON_ID;
                _Entity.USER_NAME01 = objData.USER_NAME01;
              }
              else
              {
              }
            }
            else
            {
            }
          }
         // Audit values are read back from the saved row, so the caller sees the new change date
         // and user.
         _Entity.UZADD_DATE = _Convert.ToDateTimeString(_ZNDESKTM.ZADD_DATE);
         _Entity.UZADD_USER = _ZNDESKTM.ZADD_USER;
         _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_ZNDESKTM.ZCHG_DATE);
         _Entity.UZCHG_USER = _ZNDESKTM.ZCHG_USER;
         _Entity.USECURITY_CODE1 = _ZNDESKTM.ZSECURITY_CODE1;
         _Entity.USECURITY_CODE2 = _ZNDESKTM.ZSECURITY_CODE2;
         _Entity.USECURITY_CODE3 = _ZNDESKTM.ZSECURITY_CODE3;
         _Entity.USECURITY_CODE4 = _ZNDESKTM.ZSECURITY_CODE4;
         _Entity.USECURITY_CODE5 = _ZNDESKTM.ZSECURITY_CODE5;
         _Entity.USECURITY_CODE6 = _ZNDESKTM.ZSECURITY_CODE6;
         _Entity.DATA_STATUS_CODE ="Verified";

        }
        else
        {
          _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataNotFd", ""));
        }
      }
      else
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataNotFd", ""));
      }

      return _Entity;   
    }  
    /// <summary>
    /// Checks the DELETE right and requires DESK_DT, but does not run Verify. It loads the record
    /// under the delete permission filter and deletes it only if it is Verified. Otherwise it
    /// reports DataNotFd.
    /// </summary>
    public UID02145AE Delete(UID02145AE _Entity)
    {
      //-----------------------------------------------//
      // 1.ACTION Access right  ------------------//
      //-----------------------------------------------//
      if (!_DocsPermission.AccessRight("UID02145A", ZZLOGON_ID, "DELETE"))
      {
        _Entity.Exceptions.Add(new LogisticException("UID02145A", "NotDeleteRight", ""));
        return _Entity;        
      }       
 
      _Entity.ATVT_CODE = "DELETE";

      // key verify
      if (_Entity.DESK_DT == "")
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataMiss", ""));
        return _Entity;
      }

      //-----------------------------------------------//
      // 1.Retrieve with update permission -----------------//
      //-----------------------------------------------//          
      objRetrieveEntity = new CriteriaRetrieve(typeof(ZNDESKTMEntity));
      objCondition = objRetrieveEntity.NewCondition();
      objCondition.Equals("DESK_DT", _Entity.DESK_DT);  
      // DeleteCondition limits the query to rows the user may delete, on the same condition as the
      // key match.
      _DataPermission.DeleteCondition(objCondition);

      EntityObject objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
      //-----------------------------------------------//
      // 2.Excute update command                       //
      //-----------------------------------------------// 
      if (objEntityObject != null)
      {
        if (objEntityObject.Verified)
        {                
          Trans.DeleteEntity(objEntityObject);
        }
        else
        {
          _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataNotFd", ""));
          return _Entity;
        }
      }
      else
      {
        _Entity.Exceptions.Add(new LogisticException("DESK_DT", "DataNotFd", ""));
      }

      // On success the entity comes back with no new exceptions. Callers tell success from failure
      // only by checking Exceptions.
      return _Entity;
    }  
    /// <summary>
    /// Ignores objEventArgs and returns the entity unchanged.
    /// </summary>
    public UID02145AE UserDefine(XEventArgs objEventArgs, UID02145AE _Entity)
    {
      return _Entity;
    }
  }
  #endregion UID02145AM---
}
