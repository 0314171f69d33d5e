/*
 * Moves an entity between a view object and a model object inside one database context. OnInit
 * comes first: it initialises the view, copies DbName, event arguments, view status and logon id
 * out of it, then calls setValue. Process opens a writable StreamContext on that DbName for the
 * model, initialises the model and calls base.Process, rolling back on any exception and always
 * closing the context. Most handlers pass the view's entity to a model method, commit and store
 * the result only when its Exceptions list is empty, and always copy that list to the view.
 */
using System;

using System.Web;
using System.Web.UI;


using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

using Dot.StreamObject;


namespace Ixlelin.UserPanel
{
	public class UID02145AUI:BaseAction
	{
		private const string ZFILE_NAME="UID02145AC";
		private const string IXLELIN_EDITION="MIN";

		/// <summary>
		/// Kept for the object's lifetime and shared by OnRetrieve and OnUserDef, so values set in
		/// one call, such as Data entries, stay in place for later calls on the same instance.
		/// </summary>
		private XEventArgs _XEventArgs=new XEventArgs();

		private UID02145AM _UID02145AM=new UID02145AM();

		private WebLookup objWebLookup=new WebLookup();
		private WebOption objWebOption=new WebOption();
		private WebCellsPanel oWebWxfPanel=new WebCellsPanel();

		private ZZCaptions _Captions=new ZZCaptions();
	    
        private UID02145AV _UID02145AV=new UID02145AV();

        public UID02145AUI()
        {


        }

        /// <summary>
        /// cDefined_Code decides how the entity is prepared before the model's Retrieves. LOOKUP
        /// sets search data, PICKUP decodes a key, and ACTIVETAB restores saved panel values; any
        /// other code, such as "NEXT" from OnDelete, sends the view's current entity unchanged.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {	
            _XEventArgs.UDEF_CODE = cDefined_Code;

            UID02145AE _UID02145AE = _UID02145AV.Entity;

            if (cDefined_Code == "LOOKUP")
            {
                 // Three cases depend on the option: an empty option searches DESK_DT,
                 // ZZLOOKUP_ANY_COLUMN searches a built column list, and any other value is used
                 // as the column name itself. Each case also saves lookup and column under the
                 // UID02145A panel keys that ACTIVETAB reads back.
                 if (_UID02145AV.ZZWebOption != "")
                    {
	                    if (_UID02145AV.ZZWebOption  != "ZZLOOKUP_ANY_COLUMN") 
                        {
                            _XEventArgs.Data["LOOKUP_DATA"]=_UID02145AV.ZZLookup;
                            _XEventArgs.Data["LOOKUP_COLUMN_NAME"]=_UID02145AV.ZZWebOption;

                            _UID02145AV.ZZPanels["UID02145A","lookup"]=_UID02145AV.ZZLookup;
                            _UID02145AV.ZZPanels["UID02145A","column"]=_UID02145AV.ZZWebOption;
                        }  
                        else
                        {
                            // Each append adds its own leading ';', so after the first three the
                            // text is ";ZNDESKTM.UID_CODE;ZNDESKTM.DESK_DT;ZNDESKTM.ROLE_CODE".
                            // The VARIABLE-mapped fields are not in the list.
                            string cAny_Column="";
                            cAny_Column+=";"+"ZNDESKTM.UID_CODE";
                            cAny_Column+=";"+"ZNDESKTM.DESK_DT";
                            cAny_Column+=";"+"ZNDESKTM.ROLE_CODE";

                            cAny_Column+=";"+"ZNDESKTM.LOGON_ID";
                            cAny_Column+=";"+"ZNDESKTM.ICON_NAME";
                            cAny_Column+=";"+"ZNDESKTM.LABEL_ID";
                            cAny_Column+=";"+"ZNDESKTM.VURL_CODE";

                            _XEventArgs.Data["LOOKUP_DATA"]=_UID02145AV.ZZLookup;
                            _XEventArgs.Data["LOOKUP_COLUMN_NAME"]=cAny_Column;

                            _UID02145AV.ZZPanels["UID02145A","lookup"]=_UID02145AV.ZZLookup;
                            // The marker is saved rather than the built list, so after ACTIVETAB
                            // restores it, a later LOOKUP takes this branch again and rebuilds the
                            // same list.
                            _UID02145AV.ZZPanels["UID02145A","column"]="ZZLOOKUP_ANY_COLUMN";
                             
                        }
                    }   
                    else
                    {
                        // With no option the search column is DESK_DT, yet the panel saves the
                        // empty option, so a restored lookup lands in this branch again.
                        _XEventArgs.Data["LOOKUP_DATA"]=_UID02145AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"]="DESK_DT";

                        _UID02145AV.ZZPanels["UID02145A","lookup"]=_UID02145AV.ZZLookup;
                        _UID02145AV.ZZPanels["UID02145A","column"]=_UID02145AV.ZZWebOption;
                    }		
            }	
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts is split on '|' and '=' with Base64 decoding, matching the text
                // PK_DATA builds; only the DESK_DT entry is read here.
                Spliter objSpliter=new Spliter(_UID02145AV.ZZEventOpts);
                objSpliter.Separator='|';
                objSpliter.Separatorb='=';
                objSpliter.DecodeBase64=true;
                objSpliter.Split();

                _UID02145AE.DESK_DT=objSpliter["DESK_DT"]; 

            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores what earlier events saved under the "UID02145A" panel keys, including
                // the last DESK_DT under XDESK_DT.
                _UID02145AV.ZZLookup=_UID02145AV.ZZPanels["UID02145A","lookup"];
                _UID02145AV.ZZWebOption=_UID02145AV.ZZPanels["UID02145A","column"];

                _UID02145AV.ZZEventStage=_UID02145AV.ZZPanels["UID02145A","stage"];
                oWebWxfPanel.VIEW_STATUS=_UID02145AV.ZZPanels.getVContexts("UID02145A","view_status");


                _UID02145AE.DESK_DT=_UID02145AV.ZZPanels["UID02145A","XDESK_DT"];
            }
            
				
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
			// Every code, including unrecognised ones, reaches this call with the same _XEventArgs
			// and the possibly updated entity; the returned object is what all later checks use.
			UID02145AE objUID02145AE = _UID02145AM.Retrieves(_XEventArgs,_UID02145AE);	
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + objUID02145AE.DATA_STATUS_CODE);
        
            foreach(LogisticException objLogisticException in objUID02145AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + objUID02145AE.Exceptions.Count);

            ZZTrace.Debug(ZFILE_NAME,objUID02145AE.DESK_DT);
            
            // Both branches apply the same rule: the returned entity, event status and event stage
            // replace the view's values only when DATA_STATUS_CODE is "Verified". Otherwise the
            // view keeps its earlier entity.
            if(cDefined_Code == "LOOKUP")
            {
                if (objUID02145AE.DATA_STATUS_CODE == "Verified")  
                {   
                    _UID02145AV.Entity = objUID02145AE;

                    _UID02145AV.ZZVIEW_STATUS_CODE=_UID02145AV.ZZEventStatus;	
                    _UID02145AV.ZZVIEW_STAGEU_CODE=_UID02145AV.ZZEventStage;
                }
            }
			
			else
            {
                if (objUID02145AE.DATA_STATUS_CODE == "Verified")  
                {   
                    _UID02145AV.Entity = objUID02145AE;

                    _UID02145AV.ZZVIEW_STATUS_CODE=_UID02145AV.ZZEventStatus;	
                    _UID02145AV.ZZVIEW_STAGEU_CODE=_UID02145AV.ZZEventStage;
                }
            }
			
			// Copied whatever the status, so a retrieve that is not Verified still shows its
			// exceptions.
			_UID02145AV.Exceptions = objUID02145AE.Exceptions;

			return ;

        }
		
		
		public override void OnDefault()
        {	
            // Follows the same commit-if-no-exceptions pattern as OnUpdate, without the trace
            // output.
            UID02145AE _UID02145AE=_UID02145AM.Default(_UID02145AV.Entity);
            
			if (_UID02145AE.Exceptions.Count == 0)  
            {   
                Trans.Commit();
                
                _UID02145AV.Entity = _UID02145AE;
                 	
				_UID02145AV.ZZVIEW_STATUS_CODE=_UID02145AV.ZZEventStatus;	
				_UID02145AV.ZZVIEW_STAGEU_CODE=_UID02145AV.ZZEventStage;
            }
            
			_UID02145AV.Exceptions = _UID02145AE.Exceptions;

			return ;

        }
		
		
		public override void OnUpdate()
        {	
		
            // The entity that Update returns, not the view's, is tested and, when it has no
            // exceptions, stored in the view.
            UID02145AE _UID02145AE=_UID02145AM.Update(_UID02145AV.Entity);
            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + _UID02145AE.DATA_STATUS_CODE);
        
            foreach(LogisticException objLogisticException in _UID02145AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + _UID02145AE.Exceptions.Count);
            
			if (_UID02145AE.Exceptions.Count == 0)  
            {   
				Trans.Commit();
                
				_UID02145AV.Entity = _UID02145AE;
                 	
				_UID02145AV.ZZVIEW_STATUS_CODE=_UID02145AV.ZZEventStatus;	
				_UID02145AV.ZZVIEW_STAGEU_CODE=_UID02145AV.ZZEventStage;
            }
            
			_UID02145AV.Exceptions = _UID02145AE.Exceptions;

			return ;

        }
		
		public override void OnAddNew()
        {	
            // Same flow as OnUpdate, with the model's AddNew in place of Update.
            UID02145AE _UID02145AE=_UID02145AM.AddNew(_UID02145AV.Entity);

            ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + _UID02145AE.DATA_STATUS_CODE);

            foreach(LogisticException objLogisticException in _UID02145AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + _UID02145AE.Exceptions.Count);
            
			if (_UID02145AE.Exceptions.Count == 0)  
            {   
				Trans.Commit();
                
				_UID02145AV.Entity = _UID02145AE;
                 	
				_UID02145AV.ZZVIEW_STATUS_CODE=_UID02145AV.ZZEventStatus;	
				_UID02145AV.ZZVIEW_STAGEU_CODE=_UID02145AV.ZZEventStage;
            }
           
			_UID02145AV.Exceptions = _UID02145AE.Exceptions;

			return ;

        }

		public override void OnDelete()
        {		
			UID02145AE _UID02145AE=_UID02145AM.Delete(_UID02145AV.Entity);
			
			if (_UID02145AE.Exceptions.Count == 0)  
            {  
                Trans.Commit();
                
                // After the delete commits, OnRetrieve("NEXT") takes its default path with the
                // view's entity and replaces it only if the result is Verified. It also sets the
                // view's exceptions, which the assignment after this block then replaces with the
                // delete's empty list.
                OnRetrieve("NEXT");

                _UID02145AV.ZZVIEW_STATUS_CODE=_UID02145AV.ZZEventStatus;	
				_UID02145AV.ZZVIEW_STAGEU_CODE=_UID02145AV.ZZEventStage;
            }

            _UID02145AV.Exceptions = _UID02145AE.Exceptions;

			return ;
        }
		
		
		/// <summary>
		/// Unlike the other handlers, this one never calls Trans.Commit. It fills the shared
		/// _XEventArgs with the action, the defined code, the current view status and the sender
		/// name before calling UserDefine.
		/// </summary>
		public override void OnUserDef(string cAction_Code,string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE=cDefined_Code;

            _XEventArgs.Events=cAction_Code;
			
			_XEventArgs.STATUS_CODE =_UID02145AV.ZZVIEW_STATUS_CODE;			
			_XEventArgs.Sender ="UID02145A";
				
            UID02145AE _UID02145AE=_UID02145AM.UserDefine(_XEventArgs,_UID02145AV.Entity);
            
			if (_UID02145AE.Exceptions.Count == 0)  
            {   
                _UID02145AV.Entity = _UID02145AE;
                 
				_UID02145AV.ZZVIEW_STATUS_CODE=_UID02145AV.ZZEventStatus;	
				_UID02145AV.ZZVIEW_STAGEU_CODE=_UID02145AV.ZZEventStage;
				
				ZZTrace.Debug(ZFILE_NAME,cAction_Code + "," + cDefined_Code);		
            }
			
			_UID02145AV.Exceptions = _UID02145AE.Exceptions;

			return ;

        }

		public override void Process()
        {
            try
            {
                // A new writable context is made on each Process call from DbName, which OnInit
                // copies from the view; it is given to the model before Initialize runs.
                Trans = new StreamContext(DbName);
                Trans.Writeable = true;

				_UID02145AM.Trans=Trans;
				
				_UID02145AM.ZZLiveBlock=_UID02145AV.ZZLiveBlock;
				_UID02145AM.Initialize();

                base.Process();
                ZZTrace.Debug(ZFILE_NAME,"Process");
            }

            catch (LogisticException le)
            {
                // Only a LogisticException is added to the view's Exceptions; a failed rollback is
                // traced and does not replace the original error.
                _UID02145AV.Exceptions.Add(le);

                ZZTrace.Error(ZFILE_NAME,le);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception e)
                {
                    ZZTrace.Error(ZFILE_NAME, e);
                }
            }
            catch (Exception e)
            {
                // Other exceptions are traced only, not shown in the view, and a failure during
                // rollback is dropped.
                ZZTrace.Error(ZFILE_NAME,e);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception)
                {
                }
            }

            finally
            {
                // Runs on success and on both catch paths, so the context is closed after every
                // Process call.
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME,"Finally");
            }

        }
		
		public override void OnInit(HttpContext objHttpContext)
		{
		    
			// The view is initialised first because every value copied below is read from it.
			_UID02145AV.OnInit(objHttpContext);
			DbName=_UID02145AV.DbName;
			
			ZZEventArgs = _UID02145AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02145AV.ZZVIEW_STATUS_CODE;
			
			_UID02145AM.ZZLOGON_ID=_UID02145AV.ZZLOGON_ID;
				
			_UID02145AV.setValue();
				
		}
			
		public override void Render(HtmlTextWriter objTextWriter)
		{
			_UID02145AV.getValue();
			
			_UID02145AV.Render(objTextWriter);  
		}		
	}
}
