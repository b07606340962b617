using System.Collections.Generic;

/// <summary>
/// The castle route graph: each castle is a node, each GDS route two one-way edges weighted by its
/// steps. CastleMarcher builds the graph; CastleRoute asks Dijkstra for the shortest way.
/// </summary>
public class CastleSiege
{
	public class Node
	{
		public string Id;

		public Node(string id)
		{
			Id = id;
		}
	}

	public class Edge
	{
		public Node From;
		public Node To;
		public int Weight;

		public Edge(Node from, Node to, int weight)
		{
			From = from;
			To = to;
			Weight = weight;
		}
	}

	public class Dijkstra
	{
		private List<Edge> edges;
		private List<Node> nodes;

		public Dijkstra(List<Edge> edges, List<Node> nodes)
		{
			this.edges = edges;
			this.nodes = nodes;
		}

		/// <summary>
		/// The edges of the shortest way from castle from to castle to, in walking order; empty when
		/// from is to, null when to cannot be reached. Nodes are told apart by id.
		/// </summary>
		public List<Edge> GetPath(string from, string to)
		{
			Dictionary<string, int> dist = new Dictionary<string, int>();
			Dictionary<string, Edge> via = new Dictionary<string, Edge>();
			HashSet<string> done = new HashSet<string>();
			foreach (Node n in nodes)
			{
				dist[n.Id] = int.MaxValue;
			}
			if (!dist.ContainsKey(from) || !dist.ContainsKey(to))
			{
				return null;
			}
			dist[from] = 0;
			while (true)
			{
				string cur = null;
				foreach (KeyValuePair<string, int> pair in dist)
				{
					if (!done.Contains(pair.Key) && pair.Value != int.MaxValue && (cur == null || pair.Value < dist[cur]))
					{
						cur = pair.Key;
					}
				}
				if (cur == null || cur == to)
				{
					break;
				}
				done.Add(cur);
				foreach (Edge e in edges)
				{
					if (e.From.Id == cur && !done.Contains(e.To.Id) && dist[cur] + e.Weight < dist[e.To.Id])
					{
						dist[e.To.Id] = dist[cur] + e.Weight;
						via[e.To.Id] = e;
					}
				}
			}
			if (dist[to] == int.MaxValue)
			{
				return null;
			}
			List<Edge> path = new List<Edge>();
			for (string id = to; id != from; id = via[id].From.Id)
			{
				path.Insert(0, via[id]);
			}
			return path;
		}

		/// <summary>
		/// Empties the graph lists, which the marcher then fills again for the next Dijkstra.
		/// </summary>
		public void Destory()
		{
			edges.Clear();
			nodes.Clear();
		}
	}
}
