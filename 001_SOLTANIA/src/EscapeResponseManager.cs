/*
 * Routes the Escape key, or a one-shot request through frameEscape, to one registered handler.
 * Callers register a GameObject and a method name with two priorities into a shared static list.
 * The list is kept sorted so index 0 has the highest priority, and Update calls that method
 * through SendMessage when the key is released. Registering creates the manager on demand, but
 * unregistering is skipped while no manager is enabled. With nothing registered and the home
 * module on top of the module stack, a confirmation dialog can quit the application.
 */
using UnityEngine;
using System.Collections.Generic;

public class EscapeResponseManager : MonoBehaviour
{
    class Response
    {
        int priority_;
        int subPriority_;
        public GameObject gameObject;
        public string functionName;

        public Response(int p, int subP)
        {
            priority_ = p;
            subPriority_ = subP;
        }
        
        public int priority
        {
            get
            {
                return priority_;
            }
        }
        
        public int subPriority
        {
            get
            {
                return subPriority_;
            }
        }
    }

    static private EscapeResponseManager instance_;
    /// <summary>
    /// Static, so registrations outlive any one manager instance and are shared by all of them;
    /// DelResponseAll clears it without needing an instance.
    /// </summary>
    static List<Response> responseList_ = new List<Response>();

    static private ConfirmationVO.ConfirmCallback mg;
	
    /// <summary>
    /// Reuses a manager already present in the scene if there is one; only a newly created one is
    /// marked to persist across scene loads.
    /// </summary>
    public static void CreateInstance()
    {
        if (instance_ == null)
        {         
            instance_ = FindObjectOfType(typeof(EscapeResponseManager)) as EscapeResponseManager;
    
            if (instance_ == null)
            {
                GameObject go = new GameObject("EscapeResponse");
                DontDestroyOnLoad(go);
                instance_ = go.AddComponent<EscapeResponseManager>();
            }
        }
		
    }
    
    static bool isActive_ = false;
    /// <summary>
    /// Set by other code to fire one escape on the next Update. Every Update clears it, so while
    /// the FTE screen or a missing or disabled root camera suppresses input, the request is dropped
    /// rather than kept.
    /// </summary>
    public static bool frameEscape = false;
    public void OnEnable()
    {
        isActive_ = true;
    }
    
    public void OnDisable()
    {
        isActive_ = false;
    }

    static public void RegisterResponse(GameObject obj, string fName, int priority = 0, int subPriority = 0)
    {
		CreateInstance();
        instance_.AddResponse(obj, fName, priority, subPriority);
    }
    
    static public void UnRegisterResponse(GameObject obj)
    {
        // isActive_ follows OnEnable/OnDisable, so when no manager is enabled the call returns
        // without creating one, and the object stays in the list.
        if (!isActive_)
        {
            return;
        }
		CreateInstance();
        instance_.DelResponse(obj);
    }
    
    void AddResponse(GameObject obj, string fName, int priority = 0, int subPriority = 0)
    {
        // Duplicates are detected by GameObject alone; a second registration with another method
        // or priority is ignored and the first entry is kept.
        Response res = responseList_.Find(e => e.gameObject == obj);
        if (res != null)
        {
            Debug.LogWarning("Repeate Register response to Escape");
            return;
        }
        
        res = new Response(priority, subPriority);
        res.gameObject = obj;
        res.functionName = fName;
        responseList_.Add(res);
        // Orders by priority descending, then subPriority descending: entries (1,0), (2,5), (2,7)
        // sort to (2,7), (2,5), (1,0). List.Sort is not stable, so entries with equal keys have no
        // guaranteed order.
        responseList_.Sort(
            (x, y) =>
            {
                if (x.priority > y.priority)
                {
                    return -1;
                }
                else if (x.priority < y.priority)
                {
                    return 1;
                }
                else
                {
                    if (x.subPriority > y.subPriority)
                    {
                        return -1;
                    }
                    else if (x.subPriority < y.subPriority)
                    {
                        return 1;
                    }
                    return 0;
                }
            }
        );
       
    }
    
    void DelResponse(GameObject obj)
    {
        responseList_.RemoveAll(e => e.gameObject == obj);
    }
    
    static public void DelResponseAll()
    {
        responseList_.Clear();
    }
    
    public void Update()
    {
        if (FTEMediator.bIsInFTEScreen || DServerConnection.enableFTEServer)
        {
            frameEscape = false;
            return;
        }
        
        // catch any potential null object reference exception
        if (MainContainer._instance == null ||
            MainContainer._instance.rootCamera == null || 
            !MainContainer._instance.rootCamera.enabled)
        {
            frameEscape = false;
            return;
        }
        
        if (Input.GetKeyUp(KeyCode.Escape) || frameEscape)
        {
            frameEscape = false;
    
            if (responseList_.Count > 0)
            {
                // Only the top entry is messaged and it stays registered, so a handler must
                // unregister itself if the next Escape should reach the entry below it.
                Response res = responseList_[0];
                res.gameObject.SendMessage(res.functionName, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                ModuleStackProxy ModuleStackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                // Quit confirmation is offered only when nothing is registered and the home module
                // is on top; anywhere else an unhandled Escape is only logged.
                if (null != ModuleStackProxy && "module_home" == ModuleStackProxy.PeekModule())
                {
                    // Dialog: Exit game
                    string content = DataStr.getString("common.restartGame");
                    ConfirmationVO vo = new ConfirmationVO(
                        content,
                        "Tip",
                        3,
                        delegate(bool yes)
                        {
                            if (yes)
                            {
                                Application.Quit();
                            }
                        },
                        false
                    );
                    ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
                else
                {
					HDebug.Log("Detected no response back key!!!!!!!!!!!!!!!");
                }
            }
        }
    }
}
