// Stand-in for the A* pathfinding library's AstarPath and Seeker, which no registry serves. AstarPath
// (on the object "A*") lays a grid graph over the enabled terrain; a Seeker searches it and answers
// its object with PathComplete(Vector3[]) or PathError.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	/// <summary>Nodes along the longer side of the terrain.</summary>
	public int gridWidth = 150;

	Terrain terrain;
	float nodeSize;
	bool[,] walkable;

	void Awake()
	{
		active = this;
	}

	void Start()
	{
		Scan(true, 0);
	}

	/// <summary>Node heights follow the terrain; nodes under a collider on the Default layer are blocked.</summary>
	public void Scan(bool rescan, int graphIndex)
	{
		terrain = Terrain.activeTerrain;
		if (terrain == null) return;
		Vector3 size = terrain.terrainData.size;
		nodeSize = Math.Max(size.x, size.z) / gridWidth;
		walkable = new bool[(int)Math.Ceiling(size.x / nodeSize), (int)Math.Ceiling(size.z / nodeSize)];
		Collider[] blockers = (Collider[])FindObjectsOfType(typeof(Collider));
		for (int x = 0; x < walkable.GetLength(0); x++)
			for (int z = 0; z < walkable.GetLength(1); z++)
			{
				walkable[x, z] = true;
				Vector3 node = Node(x, z);
				foreach (Collider c in blockers)
				{
					Vector3 d = c.transform.position - node;
					d.y = 0;
					if (c.enabled && c.gameObject.layer == 0 && d.magnitude < c.radius) walkable[x, z] = false;
				}
			}
	}

	Vector3 Node(int x, int z)
	{
		Vector3 p = terrain.transform.position + new Vector3((x + 0.5f) * nodeSize, 0, (z + 0.5f) * nodeSize);
		p.y = terrain.transform.position.y + terrain.SampleHeight(p);
		return p;
	}

	bool OnGrid(Vector3 p, out int x, out int z)
	{
		Vector3 local = p - terrain.transform.position;
		x = (int)Math.Floor(local.x / nodeSize);
		z = (int)Math.Floor(local.z / nodeSize);
		return x >= 0 && z >= 0 && x < walkable.GetLength(0) && z < walkable.GetLength(1);
	}

	/// <summary>A* over 8 neighbours: the nodes from the start's to the end's, ending on the end point; null if there is none.</summary>
	internal Vector3[] FindPath(Vector3 start, Vector3 end)
	{
		int sx, sz, ex, ez;
		if (walkable == null || !OnGrid(end, out ex, out ez) || !walkable[ex, ez]) return null;
		OnGrid(start, out sx, out sz);
		sx = Math.Max(0, Math.Min(sx, walkable.GetLength(0) - 1));
		sz = Math.Max(0, Math.Min(sz, walkable.GetLength(1) - 1));
		var cost = new Dictionary<(int, int), float> { [(sx, sz)] = 0 };
		var from = new Dictionary<(int, int), (int, int)>();
		var open = new PriorityQueue<(int, int), float>();
		Vector3 goal = Node(ex, ez);
		open.Enqueue((sx, sz), 0);
		while (open.Count > 0)
		{
			(int x, int z) n = open.Dequeue();
			if (n == (ex, ez))
			{
				var path = new List<Vector3> { end };
				for (var m = n; m != (sx, sz); m = from[m]) path.Insert(0, Node(from[m].Item1, from[m].Item2));
				if (path.Count == 1) path.Insert(0, Node(sx, sz));
				return path.ToArray();
			}
			Vector3 here = Node(n.x, n.z);
			for (int dx = -1; dx <= 1; dx++)
				for (int dz = -1; dz <= 1; dz++)
				{
					(int x, int z) m = (n.x + dx, n.z + dz);
					if ((dx == 0 && dz == 0) || m.x < 0 || m.z < 0 || m.x >= walkable.GetLength(0) || m.z >= walkable.GetLength(1) || !walkable[m.x, m.z]) continue;
					Vector3 next = Node(m.x, m.z);
					float c = cost[n] + (next - here).magnitude;
					float known;
					if (cost.TryGetValue(m, out known) && known <= c) continue;
					cost[m] = c;
					from[m] = n;
					open.Enqueue(m, c + (goal - next).magnitude);
				}
		}
		return null;
	}
}

public class Seeker : MonoBehaviour
{
	public void StartPath(Vector3 start, Vector3 end)
	{
		Vector3[] path = AstarPath.active ? AstarPath.active.FindPath(start, end) : null;
		if (path == null) SendMessage("PathError");
		else SendMessage("PathComplete", path);
	}
}
