/*
 * A binary POST to the game server, read in the background into ms. The owner polls
 * readCompleted until done; when the reply has fully arrived it calls receiveDataComplete once.
 * code is 0 on success, 1 on a network failure, else the HTTP status.
 */
using System;
using System.IO;
using System.Net;

public class BinaryWebRequest<T>
{
	public const int BufferSize = 1024;

	public CompleteCallBack<T> completeCallBack;
	public ErrorCallBack errorCallBack;
	public ReceiveDataComplete<T> receiveDataComplete;
	public MemoryStream ms = new MemoryStream();

	private HttpWebRequest request;
	private Stream responseStream;
	private byte[] buffer = new byte[BufferSize];
	private volatile bool _done;
	private int _code;
	private bool reported;

	public bool done
	{
		get { return _done; }
	}

	public int code
	{
		get { return _code; }
	}

	public BinaryWebRequest(string url)
	{
		request = WebRequest.Create(new Uri(url)) as HttpWebRequest;
		request.Method = "POST";
		request.ContentType = "application/octet-stream";
		request.ContentLength = 0;
		request.Proxy = null;
	}

	public void commitWrite()
	{
		try
		{
			request.BeginGetResponse(OnResponse, null);
		}
		catch (Exception)
		{
			Finish(1);
		}
	}

	public void readCompleted()
	{
		if (_done && !reported)
		{
			reported = true;
			if (receiveDataComplete != null)
			{
				receiveDataComplete(this);
			}
		}
	}

	private void OnResponse(IAsyncResult ar)
	{
		try
		{
			HttpWebResponse response = request.EndGetResponse(ar) as HttpWebResponse;
			if (response.StatusCode != HttpStatusCode.OK)
			{
				Finish((int)response.StatusCode);
				response.Close();
				return;
			}
			responseStream = response.GetResponseStream();
			responseStream.BeginRead(buffer, 0, BufferSize, OnRead, null);
		}
		catch (Exception)
		{
			Finish(1);
		}
	}

	private void OnRead(IAsyncResult ar)
	{
		try
		{
			int read = responseStream.EndRead(ar);
			if (read > 0)
			{
				ms.Write(buffer, 0, read);
				responseStream.BeginRead(buffer, 0, BufferSize, OnRead, null);
				return;
			}
			responseStream.Close();
			Finish(0);
		}
		catch (Exception)
		{
			Finish(1);
		}
	}

	private void Finish(int resultCode)
	{
		_code = resultCode;
		_done = true;
	}
}
