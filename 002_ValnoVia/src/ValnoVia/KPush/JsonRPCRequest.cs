/*
 * Holds the lower-level HTTP pieces for JSON-RPC. JsonRequest numbers each call and serialises it
 * in JSON-RPC 2.0 shape, and JsonWebRequest posts one body and collects the reply asynchronously.
 * Callers write to writer and then call commitWrite, which closes the body and starts
 * BeginGetResponse. The response callbacks fill ms in 1024-byte chunks and finally set done and
 * code. code is 0 after a full read, the HTTP status for a non-OK reply or a WebException that
 * carries a response, and 1 for any other failure. GamePolicy decides certificate acceptance for
 * ServicePointManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Security;
 


namespace ValnoVia.KPush
{
	#pragma warning disable
	public class WWWJsonRequest{

		public WWWJsonRequest(){

		}
	}

	public class JsonRequest
	{
		private static int callId=0;
		public int id;
		public string method;
		public List<string> Params;
		public string jsonrpc="2.0";
		public JsonRequest(){
			
			// The counter is shared by all requests: the first JsonRequest gets id 1, the next
			// gets 2, and so on.
			id=callId = callId+1;
		}
		
		public string toJsonString(){
			Dictionary<string,object> result = new Dictionary<string, object>();
			// The id is written as a JSON string such as "3", not as a number.
			result.Add("id",id.ToString());
			result.Add("method",method);
			result.Add("jsonrpc",jsonrpc);
			result.Add("params",Params);
			return JsonFx.Json.JsonWriter.Serialize(result);
		}

	}
	
	public class JsonWebRequest<T>
	{
		public const int BufferSize = 1024;
		public CompleteCallBack<T> completeCallBack;
		public ErrorCallBack errorCallBack;
		public ReceiveDataComplete<T> receiveDataComplete;
		public StreamWriter writer;
		protected Stream  responseStream;
		protected byte[] Buffer;
		public MemoryStream ms;
		protected HttpWebRequest request;
		protected HttpWebResponse response;
		private bool _done;
		public bool done{
			get{
				return _done;
			}
		}
		private int _code;
		public int code{
			get{
				return _code;
			}
		}

		public JsonWebRequest( string server, int callId = 0 ){
			
			_done = false;
			
			Buffer = new byte[BufferSize];
			ms = new MemoryStream();
			
			request = WebRequest.Create( new Uri( server)) as HttpWebRequest;
			request.Method = "POST";
			request.ContentType = "application/json-rpc";
			request.Proxy = null;
			
			
			// Method, content type and proxy must be set before this line, because the request
			// cannot be changed once its stream is open.
			writer = new StreamWriter(request.GetRequestStream());
		}
		
		public void commitWrite()
		{
			writer.Flush();
			// Closing the writer ends the body; only after that is the response requested.
			writer.Close();
			startRead();
		}
		
		protected void startRead()
		{
			request.BeginGetResponse(new AsyncCallback(responseCallback), request);
		}
		
		public void readCompleted(){
			
			
			if( receiveDataComplete!=null){
				receiveDataComplete(this);
			}
		}
		
		
		protected void readDataCallback(IAsyncResult ar)
		{			
			try{
			int read = responseStream.EndRead( ar );
			
			// A positive count appends the chunk to ms and queues the next read into the same
			// buffer; a count of zero means the end of the stream.
			if (read > 0)
			{
				ms.Write(Buffer, 0, read);
				responseStream.BeginRead(Buffer, 0, BufferSize, new AsyncCallback(readDataCallback), this);
			}
			else
			{
				responseStream.Close();
				response.Close();
				_code = 0;
				_done = true;
			}
			}catch( Exception e ){
				fail( e );
			}
		}
		
		protected void responseCallback(IAsyncResult ar)
		{			
			HttpWebRequest r = ar.AsyncState as HttpWebRequest;
			
			// AsyncState is the request that startRead passed in; if it is not an HttpWebRequest,
			// the call ends with code 1.
			if( r == null){
				_code=1;
				_done = true;
				return;
			}
			
			try{
			response = r.EndGetResponse(ar) as HttpWebResponse;
			
			if( response.StatusCode != HttpStatusCode.OK ){
				_code = (int)response.StatusCode;
				response.Close();
				_done =true;
				return;
			}
			
			responseStream = response.GetResponseStream();
			
			responseStream.BeginRead(Buffer, 0, BufferSize, new AsyncCallback(readDataCallback), this);
			}catch( Exception e ){
				fail( e );
			}
		}
		
		private void fail( Exception e ){
			WebException we = e as WebException;
			HttpWebResponse er = we != null ? we.Response as HttpWebResponse : null;
			// For example, a WebException carrying a 404 response gives code 404, while a timeout
			// with no response gives 1.
			_code = er != null ? (int)er.StatusCode : 1;
			if( er != null ) er.Close();
			if( responseStream != null ) responseStream.Close();
			if( response != null ) response.Close();
			_done = true;
		}
		
		
	}
	
	public class GamePolicy: ICertificatePolicy{
		
		Hashtable ht;
		
		public GamePolicy(){
			
		}
		
		
		public void Load(){
			if( ht == null ){
				ht = new Hashtable();
			}
		}
		
		/// <summary>
		/// ht starts out null, so Load has to run before Save.
		/// </summary>
		public void Save(int error, string thumbprint){
			ht[thumbprint] = error;
		}
		
		
		
		#region ICertificatePolicy implementation
		
		public bool CheckValidationResult (ServicePoint sp, System.Security.Cryptography.X509Certificates.X509Certificate certificate, WebRequest request, int error)
		{
			UnityEngine.Debug.Log("CheckValidationResult : " + error);
			
			// error is the certificate problem code handed to the policy; only 0 is accepted.
			return error == 0;
		}
		#endregion		
		
	}
	
	#pragma warning restore
}
