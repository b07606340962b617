using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The march route of a CastleMarcher: the roads from where it stands to its destination castle,
/// the first being the road it walks now. A road already begun is finished first; from there the
/// way is the shortest one through the castle route graph.
/// </summary>
public class CastleRoute : MonoBehaviour
{
	private CastleMarcher marcher;
	private List<CastlePath> paths = new List<CastlePath>();

	public void CreateRoute(CastleMarcher owner, string from, string to, string routeTerminal, int step, int totalStep)
	{
		marcher = owner;
		paths.Clear();
		string start = IsCastle(to) ? to : from;
		if (IsCastle(from) && IsCastle(to) && from != to && step < totalStep)
		{
			if (step > 0)
			{
				paths.Add(new CastlePath(from, to, totalStep, step));
			}
			else
			{
				start = from;
			}
		}
		if (!IsCastle(start) || !IsCastle(routeTerminal) || start == routeTerminal)
		{
			return;
		}
		List<CastleSiege.Edge> way = marcher.GetCurDijkstra().GetPath(start, routeTerminal);
		if (way == null)
		{
			return;
		}
		foreach (CastleSiege.Edge e in way)
		{
			paths.Add(new CastlePath(e.From.Id, e.To.Id, e.Weight, 0));
		}
	}

	public CastlePath GetCurPath()
	{
		return paths.Count > 0 ? paths[0] : null;
	}

	public int GetRouteTotalSteps()
	{
		int total = 0;
		foreach (CastlePath p in paths)
		{
			total += p.LeftSteps;
		}
		return total;
	}

	/// <summary>
	/// The roads left as the map draws them: the castles passed, by name, and the steps to the end.
	/// </summary>
	public string GetRouteText()
	{
		string text = string.Empty;
		foreach (CastlePath p in paths)
		{
			text += (text.Length == 0 ? CastleMarcher.GetCastleName(p.Origin) : string.Empty) + " - " + CastleMarcher.GetCastleName(p.Terminal);
		}
		return text.Length == 0 ? text : text + " (" + GetRouteTotalSteps() + ")";
	}

	/// <summary>
	/// Where the marcher stands on the map: step of totalSteps along the road from one castle to the next.
	/// </summary>
	public Vector3 GetMarcherPosition(UserCastle uc)
	{
		if (!IsCastle(uc.to))
		{
			return CastlePosition(uc.from);
		}
		if (!IsCastle(uc.from) || uc.totalSteps <= 0)
		{
			return CastlePosition(uc.to);
		}
		return Vector3.Lerp(CastlePosition(uc.from), CastlePosition(uc.to), Mathf.Clamp01((float)uc.step / uc.totalSteps));
	}

	/// <summary>
	/// The marcher has moved: roads behind it are dropped, the one it walks keeps its step, and the
	/// castle it stands at (none on a road) is told to the marcher.
	/// </summary>
	public void UpdatePath(UserCastle uc)
	{
		bool arrived = uc.step >= uc.totalSteps;
		int index = paths.FindIndex(p => p.Origin == uc.from && p.Terminal == uc.to);
		if (index >= 0)
		{
			paths.RemoveRange(0, index);
			paths[0].Step = uc.step;
			if (arrived)
			{
				paths.RemoveAt(0);
			}
		}
		string at = string.Empty;
		if (arrived)
		{
			at = IsCastle(uc.to) ? uc.to : uc.from;
		}
		else if (uc.step == 0)
		{
			at = uc.from;
		}
		if (marcher != null)
		{
			marcher.ReachedCastle(at);
		}
	}

	public void Destory()
	{
		paths.Clear();
	}

	private static bool IsCastle(string id)
	{
		return !string.IsNullOrEmpty(id) && id != "0";
	}

	private static Vector3 CastlePosition(string id)
	{
		int castleId;
		return int.TryParse(id, out castleId) ? CastleSiegeProxy.GetCastlePosition(castleId) : Vector3.zero;
	}
}
