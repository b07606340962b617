// Stand-in for PureMVC (outside framework, not rebuilt): the model core, keeping proxies by name.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Core
{
	public class Model : IModel
	{
		protected static volatile IModel m_instance;
		protected static readonly object m_staticSyncRoot = new object();
		protected readonly Dictionary<string, IProxy> m_proxyMap = new Dictionary<string, IProxy>();

		protected Model()
		{
			InitializeModel();
		}

		public static IModel Instance
		{
			get
			{
				if (m_instance == null)
					lock (m_staticSyncRoot)
						if (m_instance == null) m_instance = new Model();
				return m_instance;
			}
		}

		protected virtual void InitializeModel()
		{
		}

		public virtual void RegisterProxy(IProxy proxy)
		{
			lock (m_proxyMap)
				m_proxyMap[proxy.ProxyName] = proxy;
			proxy.OnRegister();
		}

		public virtual IProxy RetrieveProxy(string proxyName)
		{
			IProxy proxy;
			lock (m_proxyMap)
				m_proxyMap.TryGetValue(proxyName, out proxy);
			return proxy;
		}
	}
}
