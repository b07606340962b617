/*
 * Supplies a lazily created, lock-guarded PureMVC model singleton through a hiding Instance
 * property; OnDestroy nulls the static base field so later access creates a new model.
 */
using PureMVC.Core;
using PureMVC.Interfaces;

namespace SOLTANIA
{
	public class SOLTANIA_Model:Model
	{
    public void OnDestroy()
    {
        Model.m_instance = null;
    }

    public static new IModel Instance
    {
        get
        {
            if (m_instance == null)
                lock (m_staticSyncRoot)
                if (m_instance == null) m_instance = new SOLTANIA_Model();

            return Model.m_instance;
        }
    }
}
}
