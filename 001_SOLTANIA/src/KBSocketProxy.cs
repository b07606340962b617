/*
 * PureMVC proxy that keeps named KBSocketConnection instances in a static dictionary, so all proxy
 * instances share the same connections. The first registration creates a GameObject with a
 * SocketBehaviour, whose timers call back into ProcessDataQueue and ListenSocket for every
 * connection. The send helpers Base64-encode the payload, wrap it in a one-line JSON object, and
 * write it to a named connection.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using System;
using JsonFx.Json;

using System.Net.Sockets;
using System.Text;
//一个游戏中可以有多个SocketConnection的实例，区别是添加时的Key不一样。
public class KBSocketProxy : Proxy {
	protected const string DEFAULT_KEY = "default-con";

	const string NAME = "kbsocketProxy";
	static protected Dictionary<string, KBSocketConnection> conDic = new Dictionary<string, KBSocketConnection>();
	static protected SocketBehaviour behaviour = null;
	
	public KBSocketProxy(string name = NAME):base(name){
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
		// Only the first proxy registered becomes the behaviour's target, so overrides of
		// ProcessDataQueue or ListenSocket on later instances are not reached by the timers.
		if(behaviour == null){
			GameObject bgo = new GameObject("socketBehaviour");
			behaviour = bgo.AddComponent<SocketBehaviour>();
			behaviour.sproxy = this;
		}
	}

	public KBSocketConnection getSocket(string key = DEFAULT_KEY){
		if(conDic.ContainsKey(key)){
			return conDic[key];
		}
		return null;
	}
	/// <summary>
	/// Returns the existing connection for the key, or creates and stores a new one.
	/// </summary>
	public KBSocketConnection creatAndGetKBSocket(string key = DEFAULT_KEY){
		KBSocketConnection socket = getSocket(key);
		if(socket == null){
			socket = new KBSocketConnection();			
			conDic[key] = socket;
		}
		return socket;
	}
	
	/// <summary>
	/// Removes the entry and returns it without closing the connection; returns null if the key is
	/// absent.
	/// </summary>
	public KBSocketConnection removeKBSocket(string key = DEFAULT_KEY){
		KBSocketConnection socket = getSocket(key);
		if(socket != null){
			conDic.Remove(key);
		}
		return socket;
	}
	
	//强制处理所有的队列里的消息
	virtual public void ProcessDataQueue(){
		KBSocketConnection tSocket;
		foreach(KeyValuePair<string, KBSocketConnection> kv in conDic){
			tSocket = kv.Value;
			if(tSocket != null){
				tSocket.ProcessDataQueue();
			}
		}
	}
	
	/// <summary>
	/// Runs Check with reconnect enabled on each stored connection.
	/// </summary>
	virtual public void ListenSocket(bool fromPause = false){
		KBSocketConnection tSocket;
		foreach(KeyValuePair<string, KBSocketConnection> kv in conDic){
			tSocket = kv.Value;
			if(tSocket != null){
				tSocket.Check();
			}
		}
	}
	
	virtual protected void onSocketData(object sender, KBSocketEventArgs e){
	}

	/// <summary>
	/// The payload is encoded to bytes with Encoding.Default and then to Base64, so data is always
	/// a plain JSON string. For example, type 2 with "hi" gives {"type":2, "data":"aGk="} followed
	/// by "\r\n". With jsonSerialize, type is written as a string instead of a number. An unknown
	/// socketName makes getSocket return null, and the send throws.
	/// </summary>
	public void SendSocketMessage(string socketName, int type, string data, bool jsonSerialize = false){
		data = Convert.ToBase64String(Encoding.Default.GetBytes(data));
		string serverData = string.Empty;
		if(jsonSerialize){
			var obj = new Dictionary<string, string>();
			obj.Add("type", type.ToString());
			obj.Add("data", data);
            serverData = JsonFx.Json.JsonWriter.Serialize(obj) + "\r\n";
		}
		else{
        	serverData = "{\"type\":" + type + ", \"data\":\"" + data + "\"}" + "\r\n";	
		}
		HDebug.Log("Socket Message:" + serverData);
        byte[] bufSend = System.Text.Encoding.UTF8.GetBytes(serverData);
        getSocket(socketName).SendMessage(bufSend);
	}
	
    /// <summary>
    /// Sends a channel chat message as type 2. If serializing or sending throws, each character's
    /// hex code is logged before the exception is rethrown.
    /// </summary>
    public void sendChatMessage(string msg, int chanel){
        Dictionary<string, object> data = new Dictionary<string, object>();
		msg = ValnoVia.Util.KUtil.filterInvalidUTF83Char(msg);
        data.Add("body", msg);
        data.Add("ch", chanel);
        try{
        	string serverData = JsonWriter.Serialize(data);
            Debug.Log("SEND DATA:"+serverData);
            SendSocketMessage(DEFAULT_KEY, 2, serverData);
        }catch(System.Exception){

            string s = string.Empty;
            for (int i = 0; i < msg.Length; i ++ )
            {
                char c = msg[i];
                int ic = Convert.ToInt32(c);
                s += (" " + String.Format("{0:X}", ic));
            }
            Debug.Log("Emoji:" + s);
            throw;
        }
    }
	
	/// <summary>
	/// Sends a private message to target id tid as type 3.
	/// </summary>
	public void sendPrivatMessage(string msg, string tid){
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("body", msg);
        data.Add("tid", tid);
    	string serverData = JsonWriter.Serialize(data);
        SendSocketMessage(DEFAULT_KEY, 3, serverData);
	}

    public void SendSocketMessage(int type, string data)
    {
        SendSocketMessage(DEFAULT_KEY, type, data);   
    }
}
