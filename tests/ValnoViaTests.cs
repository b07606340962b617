/*
 * Tests a length-prefixed packet decoder and a file logger. LengthPackMgr decodes each packet as a
 * length step followed by a body step. The theory feeds an encoded stream to it in chunks of
 * varying size, draining decoded packets after each chunk. The fact logs at three levels and
 * checks which lines reached the log file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using ValnoVia.Net;
using ValnoVia.Util;
using Xunit;

namespace Tests
{
	public class LengthPack : IKPack
	{
		public byte[] body;
	}

	/// <summary>
	/// Packets of a 4-byte big-endian length and that many body bytes: step 0 reads the length, step 1 the body.
	/// </summary>
	public class LengthPackMgr : KBasePackMgr<LengthPack>
	{
		public LengthPackMgr() : base(2, Endian.BIG_ENDIAN, 10)
		{
		}

		protected override void KPostInit()
		{
			// Step 0 begins with a fixed size of four bytes, the width of the length prefix.
			SetStepSize(4, 0);
		}

		protected override int DecodePackWithStep(int step)
		{
			if (step == 0)
				SetStepSize(byteStream.ReadInt32());
			else
				curPack.body = byteStream.ReadBytes(pstatusMgr.GetStepSize());
			return 1;
		}
	}

	public class ValnoViaTests
	{
		static byte[] Packets(params string[] bodies)
		{
			MemoryStream ms = new MemoryStream();
			foreach (string body in bodies)
			{
				byte[] b = Encoding.UTF8.GetBytes(body);
				// Writes the length most significant byte first, so a 5-byte body gets the prefix
				// 00 00 00 05.
				ms.Write(new byte[] { (byte)(b.Length >> 24), (byte)(b.Length >> 16), (byte)(b.Length >> 8), (byte)b.Length }, 0, 4);
				ms.Write(b, 0, b.Length);
			}
			return ms.ToArray();
		}

		[Theory]
		[InlineData(1)]
		[InlineData(3)]
		[InlineData(7)]
		[InlineData(1000)]
		public void PackMgrDecodesPacketsSplitAcrossBuffers(int chunk)
		{
			string[] bodies = { "hello", "", "a longer packet body of several words" };
			byte[] stream = Packets(bodies);
			LengthPackMgr mgr = new LengthPackMgr();
			List<string> got = new List<string>();

			for (int off = 0; off < stream.Length; off += chunk)
			{
				// Data sits at index 1 with a spare byte on each side, so PackBuffer must honour
				// offset and count; the 54-byte stream in chunks of 7 ends with a 5-byte chunk.
				byte[] buffer = new byte[chunk + 2];
				int n = Math.Min(chunk, stream.Length - off);
				Array.Copy(stream, off, buffer, 1, n);
				mgr.PackBuffer(buffer, 1, n);
				while (mgr.packCount > 0)
					got.Add(Encoding.UTF8.GetString(mgr.PopPack().body));
			}

			Assert.Equal(bodies, got);
			// Once every pack is popped, PopPack is expected to return null.
			Assert.Null(mgr.PopPack());
		}

		[Fact]
		public void FileLoggerWritesEnabledLevelsToItsFile()
		{
			string prefix = "vvtest_" + Guid.NewGuid().ToString("N");
			FileLogger logger = new GameObject("FileLoggerTest").AddComponent<FileLogger>();
			logger.LoggerConfigure = new FileLoggerConfigure { Open = true, LogLevel = Level.Info, FilePrefix = prefix, IndexFileName = prefix + ".xml" };

			// Debug is below the configured Info level, so the expected text omits it.
			logger.Debug("below the level");
			logger.Info("first line");
			logger.Error("second line");

			// The file is read only after OnApplicationQuit reaches the logger's GameObject.
			logger.gameObject.SendMessage("OnApplicationQuit");

			string path = Path.Combine(Application.persistentDataPath, prefix + "0.log");
			string text = File.ReadAllText(path);
			File.Delete(path);
			File.Delete(Path.Combine(Application.persistentDataPath, prefix + ".xml"));
			Assert.Equal("first line-[Info]\nsecond line-[Error]\n", text);
		}
	}
}
