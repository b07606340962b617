/*
 * Accepts a server certificate through the ICertificatePolicy hook only when the validation error
 * code passed in is zero.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace ValnoVia.Net.Base
{
	public class KSSLPolicy:ICertificatePolicy
	{
		public KSSLPolicy ()
		{
		}
		public void Load(){
		}
		public void Save( int error, string thumbprint ){
		}
		
		#region ICertificatePolicy implementation
		public bool CheckValidationResult (ServicePoint sp, X509Certificate certificate, WebRequest request, int error)
		{
			return error == 0;
		}
		#endregion
	}
}
