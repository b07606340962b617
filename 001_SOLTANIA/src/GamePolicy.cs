/*
 * Implements ICertificatePolicy: each check logs the error code and accepts only code 0. Load
 * creates a thumbprint-to-error table, and Save writes into it.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Security.Cryptography.X509Certificates;

public class GamePolicy : ICertificatePolicy
{ 
	private Hashtable ht;
	
	public GamePolicy()
	{
		
	}
	
	public void Load()
	{
		if (ht==null)
		{
			ht=new Hashtable();
		}
	}
	
	/// <summary>
	/// Overwrites any earlier entry for the same thumbprint. Load must run first, because the table
	/// starts out null.
	/// </summary>
	public void Save(int error,string thumbprint)
	{
		ht[thumbprint]=error;
	}
	
	
	public bool CheckValidationResult
	(
		ServicePoint sp,
		X509Certificate certificate,
		WebRequest request,
		int error
	)
	{
		HDebug.Log("CheckValidationResult : " + error);
		return error == 0;
	}
}
