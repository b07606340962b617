/*
 * Keeps one TCP connection for a line-based JSON protocol. Connect starts an asynchronous connect;
 * ConnectCallback sends the login line and starts a chain of asynchronous reads. Each read feeds
 * bytes to SocketDataBuffer, which yields "\r\n"-terminated strings that are deserialized into
 * SocketData and passed through firstProcessSocketData. A non-null result is raised at once
 * through OnSocketDataImmediate on the read callback's thread and also queued. ProcessDataQueue,
 * called from outside, raises OnSocketData for queued items, and Check probes the connection,
 * fires Disconnected and can reconnect.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JsonFx.Json;
using UnityEngine;
using System.Text;
using PrideRo;

public class KBSocketConnection
{
	/// <summary>
	/// Size of the single reusable receive buffer; each BeginRead asks for at most this many bytes.
	/// </summary>
	private const int BufferSize = 1024;
	
	/// <summary>
	/// cacheMsg drops the oldest items while more than 20 are queued, so the queue holds at most 21
	/// right after an enqueue.
	/// </summary>
	public const int MAX_CACHE = 20;
	public const int HANDLE_MSGCOUNT_PERTIME = 1;
	
	public event EventHandler<KBSocketEventArgs> OnSocketData;
	public event EventHandler<KBSocketEventArgs> OnSocketDataImmediate;
	public event EventHandler Connected;
	public event EventHandler Disconnected;
	
	private TcpClient client;
	private byte[] buffer;
	private NetworkStream streamToServer;
	
	public Func<string, string> displayMessage;
	private Action<SocketData> callback;
	
	private SocketDataBuffer dataBuffer;
	
	public static readonly string EOM = "\r\n";
	
	public static readonly string SUBSCRIBE = "subscribe";
	
	public FirstProcessSocketData firstProcessSocketData;
	
	public string server = string.Empty;
	public int port = 7000;
	public string loginString = string.Empty;

	public IReporter reporter;
	
	protected bool IsConnectionSuccessful = false;
	protected bool isconnecting= false;
    protected bool _isAsync = true;
	
	/// <summary>
	/// Shared between the read callback thread and the caller of ProcessDataQueue, so every access
	/// is locked.
	/// </summary>
	private Queue<object> dataQueue = new Queue<object>();
	
	protected void RaiseSocketDataEvent(object data)
	{
		if (OnSocketData != null)
			OnSocketData(this, new KBSocketEventArgs(data));
	}
	
	public void ClearCache()
	{
		lock (dataQueue)
		{
			dataQueue.Clear();
		}
	}
	
	public void ProcessDataQueue()
	{
		// Events are raised while the lock is held, so a cacheMsg call on the read thread waits
		// until the handlers return.
		lock (dataQueue)
		{
			for(int i =0; dataQueue.Count >0 && i<HANDLE_MSGCOUNT_PERTIME; i ++ ){
				RaiseSocketDataEvent(dataQueue.Dequeue());
			}
		}
	}

	/// <summary>
	/// Clears isconnecting before reconnecting so that Connect's guard does not skip the attempt.
	/// displayMessage must be assigned because it is called without a check.
	/// </summary>
	public bool Check(bool reconnect = true){		
		if(!this.ready){
			this.isconnecting = false;
			if(Disconnected != null){
		        Disconnected(this, EventArgs.Empty);
			}
			if(reconnect){
		        this.Connect();
			}
            displayMessage("socket broken");
			return false;
		}
		return true;
	}
	
	public bool isAsync{
		get{
			return _isAsync;
		}
	}

	public bool ready{
		get{
			if(client == null || !IsConnectionSuccessful){
				return false;
			}
			try{
			    if(client.Connected){			       
                    // A TCP socket that polls as readable but has 0 bytes available has been
                    // closed by the peer. Poll waits 1000 microseconds. Any exception counts as
                    // not ready.
                    return client.Connected && !(client.Client.Poll(1000, SelectMode.SelectRead) && client.Client.Available == 0);
			    }
		    }catch(Exception e){
				HDebug.Log("===Chat=== Ready:\n"+e.Message+"\n"+e.StackTrace);
		    }
		    return false;
		}
	}

    public void Connect(){
        Connect(server, port, loginString);
    }
    
	/// <summary>
	/// The parameters are stored even when the call returns early, so a later Connect() reuses
	/// them. A new TcpClient is created for each attempt, while the receive buffer is allocated
	/// once and reused.
	/// </summary>
	public void Connect(string address, int port, string playerData){
		server = address;
		this.port = port;
		loginString = playerData;
		if (isconnecting || this.ready)
		{
			return;
		}
		IsConnectionSuccessful = false;
		isconnecting = true;
		HDebug.Log("==================== CHAT START  CONNECT ===================");
		try {
			client = new TcpClient();
			client.ReceiveTimeout = 6000;
	
		// Init Buffer
			if (buffer == null) {
				buffer = new byte[BufferSize];
			}
			client.BeginConnect(address, port, new AsyncCallback(ConnectCallback), client);
			
		} catch (Exception e) {
		    reportError(e.ToString(),"SOCKET_ERROR");
			HDebug.Log("===Chat=== Connect:\n"+e.Message+"\n"+e.StackTrace);
            displayMessage(e.StackTrace);
		}
	}	

	/// <summary>
	/// EndConnect throws when the connect fails, which leads to Close. On success, a fresh
	/// SocketDataBuffer discards any partial message from the previous connection, the login line
	/// is sent before Connected fires, and reading starts last.
	/// </summary>
	protected void ConnectCallback(IAsyncResult async)
	{
		try {
			
			TcpClient tcpClient = async.AsyncState as TcpClient;
			if(tcpClient.Client != null){
				tcpClient.EndConnect(async);
				IsConnectionSuccessful = true;
			}
			
			if (IsConnectionSuccessful)
			{
				streamToServer = client.GetStream();
				dataBuffer = new SocketDataBuffer(streamToServer);
				SendLogin(loginString);
				if (Connected!= null)
				{
					Connected(this, EventArgs.Empty);
				}
                displayMessage("connected");
				StartRead();
			}
		} catch (Exception e) {
            ValnoVia.Util.KDebug.Log("===== Chat Connect callBack:{0}\n{1}", e.Message, e.StackTrace);
			Close();
		}
	}

	public void SendLogin(string data) {
		byte[] bufSend = Encoding.UTF8.GetBytes(data + EOM);
		SendMessage(bufSend);
	}
	
	/// <summary>
	/// type is wrapped as a JSON string but data is inserted raw, so data must already be valid
	/// JSON. For example, type "a" with data "1" gives {"type":"a", "data":1} followed by "\r\n".
	/// </summary>
	public void SendMessage(string type, string data)
	{
        string jsonString = "{\"type\":\"" + type + "\", \"data\":" + data + "}";
        byte[] bufSend = Encoding.UTF8.GetBytes(jsonString + EOM);		
        SendMessage(bufSend);
	}
	
	/// <summary>
	/// Writes synchronously on the caller's thread. A failure closes the connection and runs
	/// Check(false), which fires Disconnected without reconnecting.
	/// </summary>
	public void SendMessage(byte[] data) {
		try {
			NetworkStream tmpStream = client.GetStream();
			if(tmpStream.CanWrite)
			{
				tmpStream.Write(data, 0, data.Length);
				tmpStream.Flush();
			}
			
		}catch (Exception e) {
			this.Close();
			this.Check(false);
			HDebug.Log("===Chat=== SendMessage:\n"+e.Message+"\n"+e.StackTrace);
		}
	}
    /// <summary>
    /// Keeps one read outstanding at a time; ReadMessage calls this again to continue the loop.
    /// After Close, streamToServer is null, so no new read starts and the loop ends.
    /// </summary>
    protected void StartRead(){
		if(dataBuffer == null){
			dataBuffer = new SocketDataBuffer(streamToServer);
		}
    	try{
    		if(streamToServer != null){
    			if(streamToServer.CanRead || streamToServer.DataAvailable){ 
					streamToServer.BeginRead(buffer, 0, BufferSize, new AsyncCallback(ReadMessage), dataBuffer);
    			}
    		}
    	}catch(Exception){ 
    	}
    }
    /// <summary>
    /// A read of 0 bytes means the server closed the connection. Each completed string is split on
    /// "\r\n" again and each piece deserialized. A JSON error is reported as JSON_INVALID and skips
    /// the remaining pieces of that string, while other failures are reported as SOCKET_ERROR. The
    /// buffer is then zeroed and the next read started.
    /// </summary>
    private void ReadMessage(IAsyncResult ar) {

		SocketDataBuffer bufferObject = (SocketDataBuffer)ar.AsyncState;
		int bytes = 0;
    	if(streamToServer == null){    		
    		return;
    	}
    	try {
			
    		if(streamToServer.CanRead){
    			try{
	    			bytes = streamToServer.EndRead(ar);
	    			if (bytes == 0) {
	    				HDebug.Log("===Chat=== Received 0, server disconnect");
	                    Close(); 
	                    return;
	                }
    			}catch(Exception e) {
    				Close();
					if(e != null){ 
						reportError(e.ToString(),"SOCKET_ERROR");
						
						HDebug.Log("===Chat=== ReadMessage:\n"+e.Message+"\n"+e.StackTrace);
					}
				}
			}
			
            
            for (int i = 0; i < bytes; i++) {
                string t = bufferObject.AppendToBuffer(buffer[i]);
                if (t != null) {
					try{
                        //Json数据在server端没有加分隔符，在此按“\r\n”进行分隔
                        string[] jsons = Regex.Split(t, "\r\n");
						foreach(string json in jsons)
						{
						    SocketData data = JsonReader.Deserialize<SocketData>(json);
		                    if (data != null) {
		                        cacheMsg(data);
		                    }
						}
					}catch(Exception e){
						this.reportError(e.ToString(),"JSON_INVALID");
						HDebug.Log("===Chat=== Read2:\n"+e.Message+"\n"+e.StackTrace);
					}
                }
            }
		}catch(Exception e) { // 这里不正常的原因是网络错误，不应该为服务器数据格式导致的Read异常
			this.reportError(e.ToString(),"SOCKET_ERROR");
			Close();
			HDebug.Log("===Chat=== ReadMessage:\n"+e.Message+"\n"+e.StackTrace);
		}
        Array.Clear(buffer, 0, buffer.Length);//清空缓存，避免脏数据
        StartRead();
	}
    
    /// <summary>
    /// Trims the queue before processing. If firstProcessSocketData is unset or returns null, the
    /// message is discarded and neither event fires. The immediate event is raised outside the
    /// lock.
    /// </summary>
    protected void cacheMsg(SocketData data){
        lock (dataQueue)
        {
            while(dataQueue.Count > MAX_CACHE){
                dataQueue.Dequeue();
            }
        }
        
        object obj = null;
        if(firstProcessSocketData != null){
            obj = firstProcessSocketData(data);
        }
        if(obj == null)return;
        
        if (OnSocketDataImmediate != null)
			OnSocketDataImmediate(this, new KBSocketEventArgs(obj));
        lock (dataQueue)
        {
            dataQueue.Enqueue(obj);
        }
    }
    
    /// <summary>
    /// Clearing the flags makes ready false, so the next Check reports the disconnect. Exceptions
    /// are ignored.
    /// </summary>
    public void Close(){

    	try{
    		//停止读数据
    		IsConnectionSuccessful = false;
			this.isconnecting = false;
    		client.Close();
    		if(streamToServer != null){
    			streamToServer.Close();
    		}
    		streamToServer = null;
    	}catch(Exception){
    	}
    	
    }
    protected void reportError(string msg, string type)
    {
        if (reporter != null)
        {
            reporter.ReportErrorToServer(msg, type);
        }
    }
}
