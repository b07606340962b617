// Stand-in for UnityEngine (engine, not rebuilt): MonoBehaviour with Invoke and coroutines, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; }
		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { PlayerLoop.s_invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, time = Time.time + time, repeat = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.s_invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, time = Time.time + time, repeat = repeatRate }); }
		public void CancelInvoke() { PlayerLoop.s_invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { PlayerLoop.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return PlayerLoop.s_invokes.Exists(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return PlayerLoop.s_invokes.Exists(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = PlayerLoop.CallReturning(this, methodName, value) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name); return null; }
			return Begin(e, methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!m_gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine(this, routine, methodName);
			PlayerLoop.s_coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) { foreach (Coroutine c in PlayerLoop.s_coroutines) if (c.m_owner == this && c.m_method == methodName) c.m_done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in PlayerLoop.s_coroutines) if (c.m_owner == this && c.m_root == routine) c.m_done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in PlayerLoop.s_coroutines) if (c.m_owner == this) c.m_done = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Yielding a WaitForFixedUpdate here resumes at the next frame's ordinary coroutine step, as a
	/// plain yield does, unlike Unity, which resumes after the next physics step.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal volatile bool m_done;
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// This stub only ever reports 0 or 1, unlike Unity, which reports fractional progress
		/// while the operation runs.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
	}

	// A running coroutine: a stack of iterators (nested IEnumerators run in place) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal int m_frame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string method)
		{
			m_owner = owner;
			m_root = root;
			m_method = method;
			m_stack.Push(root);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_done || m_frame == Time.frameCount && !(m_wait is WaitForEndOfFrame)) return false;
			if (m_wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (m_wait is WaitForSeconds) return Time.time >= m_until;
			if (m_wait is WWW) return ((WWW)m_wait).isDone;
			if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
			if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
			return true;
		}

		internal void Step()
		{
			m_frame = Time.frameCount;
			while (!m_done)
			{
				IEnumerator e = m_stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); m_done = true; return; }
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0) m_done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { m_stack.Push((IEnumerator)y); continue; }
				m_wait = y;
				if (y is WaitForSeconds) m_until = Time.time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}
	}
}
