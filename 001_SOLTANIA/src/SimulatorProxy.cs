/*
 * Asks the server to simulate a PVP battle and broadcasts the reply as a "getPvPBattleInfoOk"
 * notification once its own data is merged in.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class SimulatorProxy : Proxy
{  
    public new const string NAME = "SimulatorProxy";
    
	public SimulatorProxy() : base(NAME){}

    public void Battle()
    {
        HDebug.Log( " ####################### simulator ############ \n" );
        
        Dictionary<string, string> args = new Dictionary<string, string>();
        // The "action" value names the service method the gateway runs.
        args.Add("action", "PVPService.simulator");
        DServerConnection.instance.Post<PVPInfoVO>("gateway.php", (IDictionary<string, string>) args, 
                                                   new CompleteCallBack<PVPInfoVO>(this.pvpbattle_complteHandler), null);
    }
    
    public void pvpbattle_complteHandler(PVPInfoVO vo)
    {
        HDebug.Log( "pvpbattle_complteHandler\n" );
        
        // Merging happens before sending so listeners receive the merged object.
        vo.mergeSelfData();
        this.SendNotification("getPvPBattleInfoOk", vo);
    }
}
