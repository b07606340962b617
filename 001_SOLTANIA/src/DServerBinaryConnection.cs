/*
 * Encrypts request parameters and posts them as binary data over Unity's WWW, then decrypts and
 * deserializes the reply into T. Send moves the keys named in the no-encrypt list into a plain
 * JSON header line. It encrypts the JSON of the remaining keys into encode_Cache and posts the
 * header and ciphertext through the wwwCommitRequest coroutine, which runs on container. Replies
 * are decoded into the shared decode_Cache and passed to connectSuccessCallBack; only if that
 * returns true does the caller's completion callback run. Failures become numeric codes that go to
 * globalErrorCallBack first. A second receive path, built from createRequest, commitRequest and
 * SuccessReceiveData, uses the same decode buffer and the same success callback.
 */
using UnityEngine;
using System.Collections;
using ValnoVia.Encrypt;
using JsonFx.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class DServerBinaryConnection
{
    public const string      NO_ENCRYPT_LIST_KEY            = "NO_ENCRYPT_LIST";
    /// <summary>
    /// Comma-separated key list that Send splits at call time; any listed key present in the
    /// parameters is sent unencrypted in the header line.
    /// </summary>
    public const string      DEFAULT_NO_ENCRYPT_LIST        = "mobileId,action";
    public const string      ENCRYPT_HEADER                 = "FFFFFF";
    public const int         ENCRYPT_CHANEL                 = 0;
    /// <summary>
    /// Starting size of the encode buffer, and also the slack added to the body's byte count when
    /// Send checks whether the buffer is large enough.
    /// </summary>
    public const int         ENCODE_CACHE_SIZE              = 1024;
    /// <summary>
    /// Fixed capacity handed to the decoder on every receive; decode_Cache is never resized.
    /// </summary>
    public const int         DECODE_CACHE_SIZE              = 64*1024;

    protected static DServerBinaryConnection _instance;
    /// <summary>
    /// Reused across calls. It is replaced by a larger array when a body needs more room and never
    /// shrinks.
    /// </summary>
    public byte[]            encode_Cache;
    /// <summary>
    /// Shared by both receive paths; each path copies the decoded bytes into a string right after
    /// decoding.
    /// </summary>
    public byte[]            decode_Cache;

    public MonoBehaviour     container;
    public string            apiServer;
    public DServerConnection.ConnectSuccessCallback    connectSuccessCallBack;
    public ErrorCallBack     globalErrorCallBack;

    public DServerBinaryConnection()
    {
        encode_Cache = new byte[ENCODE_CACHE_SIZE];
        decode_Cache = new byte[DECODE_CACHE_SIZE];
    }

    /// <summary>
    /// Lazily created on first access. The constructor is public, so instances made elsewhere do
    /// not share these buffers.
    /// </summary>
    public static DServerBinaryConnection instance
    {
        get
        {
            if (_instance == null)
                _instance = new DServerBinaryConnection();
            return _instance;
        }
    }

    /// <summary>
    /// Removes the no-encrypt keys from the caller's own dictionary. For example, {mobileId:"m1",
    /// action:"login", pass:"x"} sends the header {"mobileId":"m1","action":"login"} plus a
    /// newline, and only {"pass":"x"} is encrypted.
    /// </summary>
    public void Send<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        string noEncryptStr = DEFAULT_NO_ENCRYPT_LIST;
        string[] keys = noEncryptStr.Split(',');

        Dictionary<string, string> noEncryptDic = new Dictionary<string, string>();
        foreach(string key in keys)
        {
            if(!dic.ContainsKey(key))
                continue;

            noEncryptDic.Add(key, dic[key]);
            dic.Remove(key);
        }
        string dataStrHead = JsonFx.Json.JsonWriter.Serialize(noEncryptDic) + "\n";
        string dataStrBody = JsonFx.Json.JsonWriter.Serialize(dic);

        HDebug.Log("Encrypt Str:" + dataStrBody);

        // Example: a 3000-byte body needs 3000 + 1024 = 4024 bytes, so the 1024-byte cache is
        // replaced by a 4024-byte array before encoding.
        int needSize = Encoding.Default.GetByteCount(dataStrBody) + ENCODE_CACHE_SIZE;
        if (encode_Cache.Length < needSize)
            encode_Cache = new byte[needSize];
        // Returns the number of encrypted bytes written; only that many bytes of the buffer are
        // appended after the header.
        int len = KBEncrypt.kbEncodeStr2Byte(ENCRYPT_CHANEL, dataStrBody, encode_Cache, encode_Cache.Length, true);

        MemoryStream memStr = new MemoryStream();
        memStr.Write(Encoding.Default.GetBytes(dataStrHead), 0, dataStrHead.Length);
        memStr.Write(encode_Cache, 0, len);

        // The target is apiServer plus url. container must be an active MonoBehaviour for the
        // coroutine to run.
        container.StartCoroutine(wwwCommitRequest<T>(apiServer + url, memStr.ToArray(), completeCallBack, errorCallBack));
    }

    public void Send<T>(string url, byte[] src, int off=0, int count=-1, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        if(count < 0)
            count = src.Length;
    }

    #region 使用www对象发送
    /// <summary>
    /// 使用www对象发送数据
    /// </summary>
    protected IEnumerator wwwCommitRequest<T>(string url, byte[] bytes, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        WWW wwwreq = new WWW(url, bytes);
        yield return wwwreq;

        // Starts at 1 so that a transport error, or an empty body that skips the loop, ends up on
        // the error path.
        int err_code = 1;
        if(!string.IsNullOrEmpty(wwwreq.error))
        {
            HDebug.Log("!wwwCommitRequest error: " + wwwreq.error + "\n");
        }
        // Runs at most once and serves as a block that the break statements can leave early. The
        // final break always ends it.
        while (wwwreq.error == null)
        {
            try
            {
                byte[] rb = wwwreq.bytes;
                if (rb == null || rb.Length == 0)
                    break;

                HDebug.Log("Rec Byte:" + KBEncrypt.byte2HexStr(rb,0,rb.Length));

                // A zero length from the decoder is treated as a decode failure, which is error
                // code 2.
                int len = KBEncrypt.kbDecodeByte2Byte(ENCRYPT_CHANEL, rb, rb.Length, decode_Cache, DECODE_CACHE_SIZE, true);
                if (len == 0)
                {
                    err_code = 2;
                    break;
                }
                string jsonStr = Encoding.Default.GetString(decode_Cache, 0, len);
                HDebug.Log("Rec:" + jsonStr);

                T vo = JsonReader.Deserialize<T>(jsonStr);
                if (vo == null)
                {
                    err_code = 3;
                    break;
                }

                // Set before the success callback runs. If that callback returns false or throws,
                // the code stays 4 and no error callback fires. An exception thrown before this
                // point leaves the code at 1.
                err_code = 4;
                var bOk = connectSuccessCallBack(vo);
                if (bOk)
                {
                    err_code = 0;
                    if (completeCallBack != null)
                        completeCallBack(vo);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("fatal error, message:" + e.Message);
                ServerProxy.ReportClientException(e, "102", true);
            }

            break;
        }

        // Codes 1 to 3 report an error whose message is the WWW error string, which is null for
        // codes 2 and 3. Codes 0 and 4 report nothing.
        switch(err_code)
        {
        case 1:
        case 2:
        case 3:
             ErrorVO vo = new ErrorVO();
            vo.code = err_code;
            vo.message = wwwreq.error;

            // The per-call errorCallBack runs only when a global handler exists and returns false.
            // With no global handler, bSkip stays true and the per-call callback is skipped.
            bool bSkip = true;
            if (globalErrorCallBack != null)
                bSkip = globalErrorCallBack(vo);
            if (!bSkip && errorCallBack != null)
                errorCallBack(vo);

            break;
        case 4:  break;
        default: break;
        }
        wwwreq.Dispose();
    }

    #endregion

    #region 使用BinaryWebRequst对象发送

    /// <summary>
    /// 使用BinaryWebRequest对象发送
    /// </summary>
    protected IEnumerator commitRequest<T>(BinaryWebRequest<T> req)
    {
        // Starts the write, then yields once per frame and calls readCompleted until the request
        // reports done.
        req.commitWrite();

        while (!req.done)
        {
            yield return 1;
            req.readCompleted();
        }
    }

    /// <summary>
    /// Only builds the request, with the apiServer-prefixed URL and the callbacks attached; it
    /// still has to be run through commitRequest.
    /// </summary>
    protected BinaryWebRequest<T> createRequest<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        BinaryWebRequest<T> req = new BinaryWebRequest<T>(apiServer + url);
        req.completeCallBack = completeCallBack;
        req.errorCallBack = errorCallBack;
        req.receiveDataComplete = new ReceiveDataComplete<T>(SuccessReceiveData);

        return req;
    }

    /// <summary>
    /// Unlike wwwCommitRequest, this path never calls an error callback. An empty body or a null
    /// result returns silently, and exceptions are logged and reported.
    /// </summary>
    protected void SuccessReceiveData<T>(BinaryWebRequest<T> req)
    {
        try
        {
            byte[] rb = req.ms.ToArray();
            if (rb == null || rb.Length == 0)
                return;

            HDebug.Log("Rec:" + rb.Length + " Byte code:" + req.code);
            HDebug.Log("Rec Byte:" + KBEncrypt.byte2HexStr(rb,0,rb.Length));
            int len = KBEncrypt.kbDecodeByte2Byte(ENCRYPT_CHANEL, rb, rb.Length, decode_Cache, DECODE_CACHE_SIZE, true);
            string jsonStr = Encoding.Default.GetString(decode_Cache, 0, len);
            HDebug.Log("Rec:" + jsonStr);

            T vo = JsonReader.Deserialize<T>(jsonStr);
            if (vo == null)
                return;

            var bOk = connectSuccessCallBack(vo);
            if (req.completeCallBack != null && bOk)
                req.completeCallBack(vo);
        }
        catch (Exception e)
        {
            Debug.LogError("fatal error, message:" + e.Message);
            ServerProxy.ReportClientException(e, "102", true);
        }
    }
    #endregion
}
