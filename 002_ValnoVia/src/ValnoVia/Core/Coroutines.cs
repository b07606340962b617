using System.Collections;
using UnityEngine;

namespace ValnoVia.Core {
	/// <summary>
	/// Runs a coroutine for code that has no MonoBehaviour, on one hidden object kept across scenes.
	/// </summary>
	public class Coroutines : MonoBehaviour {
		protected static Coroutines runner;

		public static void Run(IEnumerator routine) {
			if (runner == null) {
				GameObject go = new GameObject("Coroutines");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Coroutines>();
			}
			runner.StartCoroutine(routine);
		}
	}
}
