using UnityEngine;

namespace ValnoVia.Core {
	/// <summary>
	/// Base of the managers that front a native plugin (a Java class on Android) and own a named KBaseBehaviour
	/// that receives its callbacks. No native plugin is built here: CallNative logs the call and answers default.
	/// </summary>
	public class KBaseMgr {
		protected string javaClassName;
		protected bool dontDestroyOnLoad;
		protected KBaseBehaviour _behaviour;

		public KBaseMgr(string javaClassName, string behaviourName, bool withBehaviour, bool dontDestroyOnLoad) {
			this.javaClassName = javaClassName;
			this.dontDestroyOnLoad = dontDestroyOnLoad;
			if (withBehaviour) {
				createBehaviour(behaviourName);
			}
		}

		protected virtual void createBehaviour(string name) {
			_behaviour = createInstance<KBaseBehaviour>(name);
		}

		/// <summary>
		/// For subclasses to call once they are ready to use their behaviour.
		/// </summary>
		protected virtual void behaviourCreated() {
		}

		protected T createInstance<T>(string name) where T : KBaseBehaviour, new() {
			GameObject go = new GameObject(name);
			if (dontDestroyOnLoad) {
				Object.DontDestroyOnLoad(go);
			}
			T behaviour = go.AddComponent<T>();
			behaviour._mgr = this;
			return behaviour;
		}

		public virtual void nativeCallBack(int type, string content) {
		}

		protected void CallNative(string method, params object[] args) {
			Debug.Log("KBaseMgr native " + javaClassName + "." + method + ": no native plugin");
		}

		protected T CallNative<T>(string method, params object[] args) {
			CallNative(method, args);
			return default(T);
		}
	}
}
