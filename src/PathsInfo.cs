/*
 * Serializable lists of node paths. GetPath wraps the index, so index 5 with 3 paths returns path
 * 2, and it returns null when there are no paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PathInfo {
	public List<Node> Path;
}

[Serializable]
public class PathsInfo {
	public List<PathInfo> Paths; 
	public PathInfo GetPath(int pathIndex) {
		if (Paths.Count == 0) {
			return null;
		} 
		return Paths[pathIndex % Paths.Count];
	}
}
