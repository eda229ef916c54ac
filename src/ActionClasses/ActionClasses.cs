/*
 * Hold what an attack needs, a target transform, and what a move needs, waypoints with start and
 * end indices.
 */
using UnityEngine;

namespace ActionClasses {
	public struct AttackParams {
		public Transform target;
	}
	
	public struct MoveParams {
		public Vector3[] wps;
		public int start;
		public int end;
	}
}
