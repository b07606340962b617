/*
 * Collects received bytes one at a time and returns a message's text once the two-byte "\r\n"
 * terminator completes; otherwise it returns null.
 */
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;

namespace PrideRo
{
	public class SocketDataBuffer
	{
		private NetworkStream stream;
		private bool gzip;

		public SocketDataBuffer(NetworkStream stream)
		{
            
		}
        private static byte[] endSpliter = { (byte)'\r', (byte)'\n' };
        private int end_index = 0;

        private List<byte> list = new List<byte>();

        /// <summary>
        /// end_index counts terminator bytes matched in a row, and a mismatch resets it. On a full
        /// match, both terminator bytes are removed and the rest decoded; for example, 'o', 'k',
        /// '\r', '\n' returns "ok" on the fourth call and empties the list for the next message.
        /// </summary>
        public string AppendToBuffer(byte data)
        {
            list.Add(data);
            if (endSpliter[end_index] == data)
            {
                if (end_index == endSpliter.Length - 1)
                {
                    end_index = 0;
                    list.RemoveRange(list.Count - 2, 2);
                    string str;
                    if(gzip){
                        str = Utils.DecompressToStr(list.ToArray(), list.Count);
                    }else{
                        str = Encoding.UTF8.GetString(list.ToArray(), 0, list.Count);
                    }
                    
                    list.Clear();
                    
                    return str;
                }
                end_index ++;
            }
            else
            {
                end_index = 0;
            }

            return null;
        }
	}
}
