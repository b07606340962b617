using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class ModuleStackProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "ModuleStackProxy";
    private string cachedPopModule;
    /// <summary>
    /// The name of module with bottom, this is for special case of notification ...
    /// Just like ........<AchieveModule> <TopBar> <DailyGiftModule>...... , if we do this, if
    /// we pop AchieveModule .. notification needed sent to both 1.TopBar .. 2. AchieveModule
    /// </summary>
    private string withBottomModule;
	private Stack<string> moduleStack_ = new Stack<string>();
	
	public ModuleStackProxy () : base(NAME)
	{
	}

	//push a string module into the stack
	public void PushModule(string module){
        HDebug.Log("PushModule( string module )PushModule( string module ) " + module);
          
		if( moduleStack_.Count > 0){
            // if next module has the same name as bottom module, remove bottom
            if (withBottomModule != null && withBottomModule == moduleStack_.Peek())
            {
                moduleStack_.Pop();
                // send the withBottomModule end notification
                SendNotification("moduleStackHide", withBottomModule);
                ClearBottomModuleStat();
            }
      
            if (moduleStack_.Count > 0)
            {
                cachedPopModule = moduleStack_.Peek();
                SendNotification("moduleStackHide" , cachedPopModule);
            }
		}
		moduleStack_.Push(module);
		SendNotification("moduleStackShow",module);
	}

    /// <summary>
    /// Sometimes module is an encapsolotion of 3 modules, when you push this kind of module, set withBottom = true
    /// so when this module is poped, the withBottom module will also be poped like a normal module
    /// </summary>
    public void PushModuleWithBottom(string module)
    {
        withBottomModule = module;
        moduleStack_.Push(module);
        
        SendNotification("moduleStackShow", module);
    }

    /// <summary>
    /// reset bottom module after hide 
    /// also withBottomModule controll hide the bottom module if module after same bottom module is poped
    /// </summary>
    private void ClearBottomModuleStat()
    {
        withBottomModule = null;
    }

	//pop the first Module from the stack
	//return the String module that being Poped
	public string PopModule(bool bShowNext = true)
	{
        if (moduleStack_.Count == 0 )
        {
            return string.Empty;
        }
        HDebug.Log("PopModule(bool bShowNext=true)");

		string popModule = moduleStack_.Pop();
        if (popModule != null)
        {
            cachedPopModule = popModule;
            SendNotification("moduleStackHide", popModule);
        }
		if(moduleStack_.Count > 0 && bShowNext)
		{
            SendNotification("moduleStackGoBack" , new KeyValuePair<string, string>(popModule, moduleStack_.Peek()) );
			SendNotification("moduleStackShow" , moduleStack_.Peek());
		}
		return popModule;
	}

    public void ClearModule()
    {
        if( moduleStack_.Count > 0)
        {
            cachedPopModule = moduleStack_.Peek();
            SendNotification("moduleStackHide" , cachedPopModule);
        }
        moduleStack_.Clear();
    }

	//pop the first Module from the stack
	//return the String module that being Poped
	//HashSet<string> ignores , the module that you want to pop until
	public void PopModule(HashSet<string> ignores , bool bShowNext = true )
	{
        HDebug.Log("PopModule( HashSet<string> ignores, bool bShowNext=true )");

        if (moduleStack_.Count == 0)
        {
            return;
        }

		string popModule = moduleStack_.Peek();
		moduleStack_.Pop();

		while( moduleStack_.Count > 0 )
		{
			//keep poping stuff if we are needed
            var p = moduleStack_.Peek();
            
            if (ignores == null || !ignores.Contains(p))
			{
				break;
			}
			else
			{
				moduleStack_.Pop();
			}
		}
        
        SendNotification("moduleStackHide", popModule);
        if (moduleStack_.Count > 0 && bShowNext)
		{
            SendNotification("moduleStackGoBack", new KeyValuePair<string, string>(popModule, moduleStack_.Peek()));
			SendNotification("moduleStackShow" , moduleStack_.Peek() );
		}
	}

	//peek the top module of the stack
	public string PeekModule()
	{
        cachedPopModule = "";
		if( moduleStack_.Count > 0){
            cachedPopModule = moduleStack_.Peek();
		}
        return cachedPopModule;
    }

    
    public string LastPopedModule()
    {
        return cachedPopModule;
    }

	public void ShowModule( bool show , int indexFromTop = 0)
	{
		if( indexFromTop >= 0 && indexFromTop < moduleStack_.Count)
        {
            if (show)
            {
                SendNotification("moduleStackShow", moduleStack_.ToArray()[indexFromTop]);
            }
            else
            {
                SendNotification("moduleStackHide", moduleStack_.ToArray()[indexFromTop]);
                ClearBottomModuleStat();
            }
        }
	}

	public void DelModule(int indexFromTop=0)
	{
		if( indexFromTop >= 0 && indexFromTop < moduleStack_.Count)
		{
			Stack<string> temp = new Stack<string>();
			
			for( int x = 0 ; x <= indexFromTop ; x ++ )
			{
				temp.Push( moduleStack_.Pop() );
			}
			
			if( temp.Count > 0 )
			{
				temp.Pop();
			}
			
			while( temp.Count > 0 )
			{
				moduleStack_.Push(temp.Pop());
			}
		}
	}

}
