/*
 * Builds JSON-RPC requests and sends them to endPoint. jsonSend wraps the call in a CallNode and,
 * on the calling thread, passes it through threadWork to rpcCall. rpcCall serialises a JsonRequest
 * and hands it to the PushBehaviour in container, which posts it as a coroutine, so container and
 * endPoint must be set first. commitRequest and createRequest form a second, blocking route
 * through JsonWebRequest that polls until the response has been read.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using System.Net;
using System;
using System.Text;
using System.Threading;

namespace ValnoVia.KPush
{
	public class JsonRPC
	{
		protected static JsonRPC _instance;
		public static JsonRPC instance{
			get{
				if(_instance==null){
					_instance = new JsonRPC();
				}
				return _instance;
			}
		}
		
		public PushBehaviour container;
		protected string _endPoint;
		public string endPoint{
			get{
				return _endPoint;
			}
			set{
				_endPoint = value;
			}
		}
		
		public JsonRPC(){
			// Sets the process-wide certificate policy, so each JsonRPC construction replaces it
			// for all HttpWebRequest traffic with a GamePolicy that accepts only certificates with
			// error 0.
			System.Net.ServicePointManager.CertificatePolicy = new GamePolicy();
		}
		
		public void jsonSend( string method , List<string> para ){
			CallNode nodeCall = new CallNode(method,para);
			this.threadWork(nodeCall);
		}

		protected void threadWork(object obj){
			
			try{
				CallNode nodeCall = obj as CallNode;
				if( nodeCall!= null){
					// No callbacks are passed, so the reply is parsed as RPCResultVO and then
					// dropped.
					rpcCall<RPCResultVO>( nodeCall.method, nodeCall.Params );
				}
			}catch( Exception ex){
				Debug.Log("Thread Error:" + ex.StackTrace );
			}
		}
		
		public void rpcCall<T>( string method, List<string> varList, CompleteCallBack<T> completeCallBack=null , ErrorCallBack errorCallBack=null ){
			JsonRequest obj = new JsonRequest();
			obj.method = method;
			obj.Params = varList;
			string json_str = obj.toJsonString();
			Debug.Log("json call:" + json_str );

			container.commitRequest<T>( endPoint, json_str, completeCallBack, errorCallBack );
		}

		protected void commitRequest<T>( string json_str,  CompleteCallBack<T> completeCallBack=null , ErrorCallBack errorCallBack=null  ){

			
			JsonWebRequest<T> webReq = this.createRequest<T>( endPoint, completeCallBack, errorCallBack );
			
			webReq.writer.Write( json_str );
			
			webReq.commitWrite();
			
			// Blocks the calling thread, checking every 100 ms until the async read chain in
			// JsonWebRequest sets done; readCompleted runs on every pass.
			while( !webReq.done ){
				Thread.Sleep(100);
				webReq.readCompleted();
			}

		}
	
		protected JsonWebRequest<T> createRequest<T>( string url, CompleteCallBack<T> completeCallBack=null , ErrorCallBack errorCallBack=null )
		{
			JsonWebRequest<T> webReq = new JsonWebRequest<T>(endPoint,0);
			webReq.completeCallBack = completeCallBack;
			webReq.errorCallBack = errorCallBack;
			webReq.receiveDataComplete = new ReceiveDataComplete<T>( SuccessReceiveData<T> );
			return webReq;
		}
		
		protected void SuccessReceiveData<T>(JsonWebRequest<T> req){
			
			try{
				byte[] data = req.ms.ToArray();
				string str = Encoding.UTF8.GetString( data );
				Debug.Log("json Call Rec:" + str );
				T result = JsonReader.Deserialize<T>(str);
				
				// A reply that parses to null skips the completion callback.
				if( result == null){
					
					return;
				}
				if( req.completeCallBack!=null ){
					req.completeCallBack( result );
				}
			}catch( Exception ex){
				Debug.Log( ex );
			}
		}

	}
}
