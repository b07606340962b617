/*
 * Replaces PureMVC's controller singleton with one bound to SOLTANIA_View, created lazily under a
 * lock; OnDestroy clears the shared static instance so the next Instance access builds a fresh
 * controller.
 */
using PureMVC.Core;
using PureMVC.Interfaces;

namespace SOLTANIA
{
	public class SOLTANIA_Controller:Controller
	{
    override protected void InitializeController()
    {
        m_view = SOLTANIA_View.Instance;
    }

    public void OnDestroy()
    {
        Controller.m_instance = null;
    }

    public static new IController Instance
    {
        get
        {
            if (m_instance == null)
                lock (m_staticSyncRoot)
                if (m_instance == null) m_instance = new SOLTANIA_Controller();

            return Controller.m_instance;
        }
    }
}
}
