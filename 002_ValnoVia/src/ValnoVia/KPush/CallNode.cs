/*
 * Pairs a JSON-RPC method name with its string parameters so that JsonRPC can pass one call around
 * as a single object.
 */
using UnityEngine;
using System.Collections.Generic;
namespace ValnoVia.KPush
{
	public class CallNode {
		public string method;
		public List<string> Params;
		public CallNode( string method, List<string> Params ){
			this.method=method;
			this.Params=Params;
		}
	}
}
