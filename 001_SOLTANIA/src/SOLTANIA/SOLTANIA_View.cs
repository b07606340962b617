/*
 * The same lazy, lock-guarded singleton for the PureMVC view, which SOLTANIA_Controller adopts as
 * its view; OnDestroy resets it for recreation.
 */
using PureMVC.Core;
using PureMVC.Interfaces;

namespace SOLTANIA
{
	public class SOLTANIA_View:View
	{
    public void OnDestroy()
    {
        View.m_instance = null;
    }

    public static new IView Instance
    {
        get
        {
            if (m_instance == null)
                lock (m_staticSyncRoot)
                if (m_instance == null) m_instance = new SOLTANIA_View();

            return View.m_instance;
        }
    }
}
}
