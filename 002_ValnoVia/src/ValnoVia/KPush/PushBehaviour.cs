/*
 * Hosts KPush on a GameObject that is kept across scene loads. Update, OnApplicationPause and
 * OnDestroy are forwarded to the KPush found in _mgr whenever it is set. commitRequest runs
 * JSON-RPC posts for JsonRPC as coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ValnoVia.Core;
using JsonFx.Json;

namespace ValnoVia.KPush
{
	public class PushBehaviour : KBaseBehaviour
	{
		public PushBehaviour( ){
			
		}
		
		public void RegisterRemoteNotification(){

		}
		
		public KPush kPush{
			get{
				return  _mgr as KPush;
			}
		}
		
		void Awake() {
			DontDestroyOnLoad(this.transform.gameObject);
		}
		
		void Update() {
			if( kPush != null ){
				kPush.doUpdate();
			}
		}
		void OnDestroy(){
			if( kPush != null ){
				kPush.behaviourDestroyed();
			}
		}
		
		void OnApplicationPause(bool b){
			if( kPush != null ){
				kPush.doApplicationPause(b);
			}
		}


		public void commitRequest<T>( string endPoint, string json_str,  CompleteCallBack<T> completeCallBack=null , ErrorCallBack errorCallBack=null  ){
			
			this.StartCoroutine(reql_commitRequest<T>( endPoint, json_str , completeCallBack , errorCallBack ));
			
		}


		public IEnumerator reql_commitRequest<T>( string endPoint, string json_str,  CompleteCallBack<T> completeCallBack=null , ErrorCallBack errorCallBack=null  ){


			Hashtable header = new Hashtable();
			header.Add("ContentType","application/json-rpc");


			// Passing a body makes WWW send a POST carrying the UTF-8 bytes of the JSON text.
			WWW wreq = new WWW( endPoint, System.Text.Encoding.UTF8.GetBytes( json_str ) );

			yield return wreq;

			if( wreq.error==null){
				Debug.Log("json call Rec:" + wreq.text );
				// A successful reply is parsed into T before the callback runs; a transport error
				// is instead wrapped in an ErrorVO holding WWW's error text.
				T vo = JsonReader.Deserialize<T>( wreq.text  );
				if( completeCallBack !=null ){
					completeCallBack( vo );
				}
			}else {
				Debug.Log("json call error:" + wreq.error );
				if( errorCallBack !=null ){
					ErrorVO error = new ErrorVO();
					error.message = wreq.error;
					errorCallBack( error );
				}
			}
			// Disposed on both branches, after any callback has returned.
			wreq.Dispose();

		}

		
	}
	
}
