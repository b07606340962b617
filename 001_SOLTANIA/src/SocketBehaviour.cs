/*
 * Timer host for KBSocketProxy. From Start it drains socket queues every 0.5 seconds and checks
 * connection state every 5 seconds after a 1-second delay. On resume from pause, it runs the check
 * at once.
 */
using UnityEngine;

public class SocketBehaviour : MonoBehaviour{
	protected KBSocketProxy _sproxy;
	public KBSocketProxy sproxy{ set{
		_sproxy = value;
	} get{
		return _sproxy;
	} }
	
    public void Start(){
		InvokeRepeating("ProcessDataQueue", 0.0f, 0.5f);//强制0.5秒处理一次所有socket的缓存
		InvokeRepeating("ListenSocket", 1f, 5f);	//5秒监听一次socket连接状态		
    }
	protected void ProcessDataQueue()
	{
		if(sproxy != null){
			sproxy.ProcessDataQueue();
		}
	}
	protected void ListenSocket(){
		proxyListenSocket();
	}
	protected void proxyListenSocket(bool fromPause = false){
		if(sproxy != null){
		    sproxy.ListenSocket(fromPause);	
		}
	}
	public void OnApplicationPause(bool pause){
		Debug.Log("SocketBehaviour pause:"+pause);
		if(!pause){
			proxyListenSocket(true);
		}
	}
}
