/*
 * Plain enumerations of option values with no explicit numbers, so each member counts from zero in
 * declaration order. Reordering or inserting members changes the integer behind every later
 * member.
 */
namespace AstarClasses {
	public enum DebugMode {
		Areas,
		Angles,
		H,
		G,
		F
	}
	
	public enum Formula {
		HG,
		H,
		G
	}
	
	public enum GridGenerator {
		Grid,
		Texture,
		Mesh,
		Bounds,
		List,
		Procedural
	}
	
	public enum Height {
		Flat,
		Terrain,
		Raycast
	}
	
	public enum IsNeighbour {
		Eight,
		Four
	}
	
	public enum LinkType {
		Link,
		NodeDisabler,
		NodeEnabler,
		Disabler
	}
	
	public enum MeshNodePosition {
		Edge,
		Center
	}
	
	public enum PhysicsType {
		OverlapSphere,
		TouchSphere,
		TouchCapsule,
		Raycast
	}
	
	public enum Simplify {
		None,
		Simple,
		Full
	}
	
	public enum UpDown {
		Up,
		Down
	}
}
