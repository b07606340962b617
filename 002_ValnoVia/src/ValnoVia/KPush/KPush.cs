/*
 * Runs the push notification client, a singleton built on KBaseMgr. It talks to native code, keeps
 * the registration token in PlayerPrefs, and reports activity to a JSON-RPC server through
 * JsonRPC. Native callbacks arrive in nativeCallBack and either set the token or queue a track id
 * in tidList. PushBehaviour forwards Update and application-pause events here, and each pass
 * drains that queue into ping calls. Calls go out only once enabled is true, an endpoint has been
 * chosen through debugOn or an endpoint setter, and a non-empty token is known. Untracked activity
 * pings are limited to one every two minutes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ValnoVia.Core;

namespace ValnoVia.KPush
{
	public class KPush : KBaseMgr
	{

		protected const string JAVA_CLASS_NAME = "com.privetor.lab.gcm.KGCMMgr";
		protected const string BEHAVIOUR_NAME = "KLAB_PUSH_RPC";
		/// <summary>
		/// Seconds, 2*60 = 120, compared against Time.realtimeSinceStartup.
		/// </summary>
		private const float ACTIVE_TIME = 2*60;	//two minutes;
		private const string DEF_TOKEN = null;
		private const string TOKEN_KEY = "regId";
		private const string TRACKID_KEY = "tid";
		protected string _sender_id;

		public string androidSenderID{
			get{ 
				return _sender_id; 
			} 
			set{
				_sender_id = value;
			}
		}
		#region Private Values
		private bool tokenSent;
		
		
		private string token;

		#endregion
		private static KPush _instance;

		protected JsonRPC jsonRPC;
		protected bool debugMode;

		#region Private Value
		protected bool _enabled;
		protected bool _endPointSetted;
		/// <summary>
		/// The earliest realtimeSinceStartup for the next activity ping; it starts at 0, so the
		/// first ping is tried at once.
		/// </summary>
		protected float _nextActiveTime;
		protected int iconNumber;
		
		#endregion
		
		
		private KPush() : base(JAVA_CLASS_NAME,BEHAVIOUR_NAME,true, true){
			jsonRPC=new JsonRPC();
			// This runs after the field initializer that sets callPrefix to empty, so mobilePing
			// sends "androidPing" and mobilePingTest sends "androidPingTest".
			callPrefix = "android";
			
			// Starts from the token saved by an earlier run, or null if none was saved.
			token = PlayerPrefs.GetString( TOKEN_KEY, DEF_TOKEN );
			Debug.Log("KPush cache Token:" + token );
			
			// Needs _behaviour to already hold a PushBehaviour, because behaviourCreated wires it
			// into jsonRPC as the request container.
			behaviourCreated();
		}
		
		public static KPush getInstance(){
			if( _instance == null ){
				_instance=new KPush();
			}
			return _instance;
		}
		
		protected PushBehaviour pushBehaviour{
			get{
				return _behaviour as PushBehaviour;
			}
		}
		
		#region overrride KBASE
		protected override void createBehaviour( string name ){
			_behaviour = createInstance<PushBehaviour>(name);
		}
		
		protected override void behaviourCreated(){
			// Every JSON-RPC post from here on runs as a coroutine on this behaviour.
			jsonRPC.container = pushBehaviour;
			pushBehaviour.RegisterRemoteNotification();
			

		}
		#endregion
		
		// json rpc api
		private string _DEBUG_ENDPOINT = "http://push.example:1800";
		public string DebugEndPoint{
			get{
				return _DEBUG_ENDPOINT;
			}
			set{
				_DEBUG_ENDPOINT = value;
				// Re-applies the current mode so a changed endpoint takes effect at once and
				// counts as set.
				debugOn = debugMode;
				
			}
		}
		private string _RELEASE_ENDPOINT = "http://push.example:1800";
		public string ReleaseEndPoint{
			get{
				return _RELEASE_ENDPOINT;
			}
			set{
				_RELEASE_ENDPOINT = value;
				debugOn = debugMode;
			}
		}
		
		public void behaviourDestroyed(){
			_behaviour = null;
		}

		public bool debugOn{
			get{
				return debugMode;
			}
			set{
				debugMode=value;
				
				if( value ){
					// Either branch marks the endpoint as set, so setting debugOn to false on its
					// own is enough to allow sending.
					setEndPoint( DebugEndPoint );
				}else{
					setEndPoint( ReleaseEndPoint );
				}
			}
		}
		
		public bool enabled{
			get{
				return _enabled;
			}
			
			set{
				_enabled = value;
				
				
				
				// The endpoint should be chosen before enabling, since initGCMInJava passes
				// jsonRPC.endPoint to native code. If reading the pending intent queues no track
				// ids, an activity ping announces the start instead.
				if(value)
				{
					enabledSet();
					if(!handleNotification(false))
					mobileActivePing("KPUHS STARTED");
				}
			}
		}
		
		
		protected void setEndPoint( string endPoint ){
			jsonRPC.endPoint = endPoint; 
			_endPointSetted = true;
		}
		
		public void localPush( string body, DateTime dt, IDictionary userInfo = null){
	
		}
		
		public void localPush( string body , int delay, IDictionary userInfo = null){
			// delay is in seconds from now, so 60 schedules the push one minute after
			// DateTime.Now.
			localPush( body , DateTime.Now.AddSeconds(delay) , userInfo );
		}
		
		public bool mobilePingTest(){
			return jsonRPCCall( callPrefix+"PingTest", string.Empty );
		}
		
		public bool mobilePing( string trackId="" ){
			return jsonRPCCall( callPrefix + "Ping" , trackId );
		}
		
		public bool mobilePaymentPing( ){
			return mobilePing( "PAY" );
		}
		
		public bool androidPingTest(){
			return jsonRPCCall( "androidPingTest", string.Empty);
		}
		
		public bool androidPing( string trackId="" ){
			return jsonRPCCall( "androidPing", trackId );
		}
		
		public bool androidPaymentPing( ){
			return androidPing( "PAY" );
		}
		
		#region interface


		
		#region notification center

		/// <summary>
		/// callback of native to unity code
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="content">Content.</param>
		public override void nativeCallBack( int type, string content ){
			switch(type){
				case KPushType.REGISTERED:
					remoteTokenRegisted( content );
				break;
				case KPushType.REG_FAILED:
					// A failed registration erases the stored token but leaves the one held in
					// memory.
					remoteTokenRegisted( null );
				break;
				case KPushType.ANDROID_PUSH:
					// Queued here and pinged on the next doUpdate.
					tidList.Add( content );
				break;
			}

		}
		protected List<string> tidList = new List<string>();
	
		//called in the beginning to send 
		public void initGCMInJava(){
			
				
			CallNative("initInUity",jsonRPC.endPoint, androidSenderID );
			
		}

		//called when handling notifications outside the update loop to read Push data
		protected void readAndroidPushTag(){

				string pushTag = CallNative<string>("getIntents");
				// A non-null tag is queued; an empty string is queued as well and later causes an
				// activity ping instead of a tracked ping.
				if(pushTag!=null){
					tidList.Add( pushTag );
				}

			Debug.Log ( "readAndroidPushTag: " + pushTag );
		}

		protected void enabledSet() {
			initGCMInJava();
		}

		#endregion

		#region json rpc
		private string callPrefix = string.Empty;
		
		protected bool jsonRPCCall( string method , string trackId="" ){
			
			if(!_enabled){
				// Being disabled counts as success, so callers such as mobileActivePing treat the
				// skipped call as sent.
				return true;
			}
			try{
				List<string> __para = new List<string>();
				
				createParams(__para);
				
				// The parameters end up in this order: token, DST mode, UTC offset hours, system
				// language, then the track id.
				__para.Add(trackId);
				
				return jsonSend( method , __para );
			}catch( Exception ex){
				Debug.Log(ex.StackTrace);
			}
			return false;
		}
		
		
		protected void mobileActivePing( string w="" ){
			
			Debug.Log("KPUSH: BOOT from:" + w + " NEXT Time:"+_nextActiveTime  + " Current Time: " + Time.realtimeSinceStartup ) ;
			
			// Example: a successful ping at 10 s moves the next time to 130 s, so a call at 60 s
			// is skipped. A failed ping leaves the time unchanged, so the next call retries.
			if( Time.realtimeSinceStartup >= _nextActiveTime){
				if( mobilePing() ) {
					_nextActiveTime = Time.realtimeSinceStartup + ACTIVE_TIME ;
				}
			}
			
			
		}
		
		protected void createParams( List<string> para ){
			
			int offSetHour=0;
			// Always sent as "2".
			int dstMode=2;
			
			TimeZone currentTimeZone = TimeZone.CurrentTimeZone;
			
			// Only the whole-hour part of the offset is sent: UTC+9 gives "9", UTC+5:30 gives "5",
			// and UTC-3 gives "-3".
			offSetHour = currentTimeZone.GetUtcOffset(DateTime.Now).Hours;
			
			para.Add(token);
			para.Add(dstMode.ToString());
			para.Add(offSetHour.ToString());
			para.Add(Application.systemLanguage.ToString());
			
			
		}
		
		protected bool jsonSend( string method , List<string> para ){
			// Returns true as soon as the call is handed to JsonRPC, not when the server answers.
			// A missing or empty token, a disabled state or an unset endpoint returns false.
			if(token==null || token.Length==0 || !_enabled || !_endPointSetted){
				
				Debug.Log("json send fail: Token:"+ token + " eanble:" + _enabled + " endPointSetted:" + _endPointSetted );
				return false;
			}
			jsonRPC.jsonSend(method,para);
			return true;
		}
		#endregion
		
		#endregion
		
		
		public void doUpdate(){
			
			
			try{
				if( !_endPointSetted || !_enabled ){
					return;
				}
				checkToken();
				// Passing true skips the native intent read, so each frame only drains the ids
				// that nativeCallBack has queued.
				handleNotification(true);
			}catch( Exception ex){
				Debug.Log(ex.StackTrace);
			}
		}
		
		
		public void doApplicationPause( bool b ){
			
			// b is false when the app resumes.
			if( !b && _enabled ){
				
				Debug.Log("KPUSH  BecameActive:");
				// A true result means queued ids were pinged, so the activity ping is skipped.
				if( handleNotification() ){
					Debug.Log("KPUSH BecameActive with no Push!");
				}else{
					mobileActivePing("Active");
				}
			}
		}
		#region Backend callbacks
		
		protected void checkToken(){

		}
		
		protected void remoteTokenRegisted(string token){
			
			// null comes from the REG_FAILED case in nativeCallBack.
			if( token == null ){
				PlayerPrefs.DeleteKey( TOKEN_KEY );
			}else{
				tokenSent=true;
				Debug.Log("Token1:" + this.token);
				// Only a changed token is saved and triggers a ping; receiving the same token
				// again does nothing more.
				if(token!=this.token){
					this.token = token;
					PlayerPrefs.SetString( TOKEN_KEY , token );
					mobileActivePing("TOKEN SET");
				}
				Debug.Log("Token2:" + token);
			}
		}
		#endregion
		
		protected bool handleNotification( bool isUpdate=false ){
			bool result=false;

			if(!this._enabled){
				// Returns true while disabled, so callers skip their own activity ping.
				return true;
			}

			if(!isUpdate){
				readAndroidPushTag();
			}
			foreach( string tid in tidList){
			Debug.Log ( "HandleNotification inUPdate:" + isUpdate );
				// An empty id means a push without a track id and leads to a throttled activity
				// ping; any other id is pinged directly, without throttling.
				if(tid.Length<1)
					mobileActivePing( "Android Remote Push" );
				else
					mobilePing(tid);
				result = true;
			}
			// The queue is cleared after the loop, so each id is sent once.
			tidList.Clear();
			return result;
		}

		protected void wrap_lab_clearNotifications(){

		}
	
	
		
		protected string getTrackId( IDictionary dic ){
			
			// Returns the "tid" entry as text, or null when the dictionary is null or lacks that
			// key.
			if( dic!=null && dic.Contains(TRACKID_KEY)){
				return dic[TRACKID_KEY].ToString();
			}
			
			return null;
		}
		
		
	}
	
	
	public  class RPCResultVO{
		public RPCResultVO(){	
		}
	}
}
