/*
 * Builds a 1500 by 1500 terrain in Awake from a random 33 by 33 heightmap.
 */
using System;
using UnityEngine;

public class TerrGen : MonoBehaviour {

	private Terrain LocalMap;

	private void Awake() {
		int w = 1500, l = 1500;
		TerrainData terrainData = new TerrainData();
		terrainData.size = new Vector3(w, 15, l);
		terrainData.name = "LocalMapTerrain";
		
		int hmWidth = 33;
		int hmHeight = 33;
		float[,] heights = new float[hmWidth, hmHeight];
		for(int i = 0; i < hmWidth; i +=1)
			for(int j = 0; j < hmHeight; j += 1)
				heights[i, j] = UnityEngine.Random.value;
			
		// Values from 0 to 1 scale by size y, giving heights up to 15 units.
		terrainData.SetHeights(0, 0, heights);
		
		GameObject LocalMapGameObject = Terrain.CreateTerrainGameObject(terrainData);
		LocalMap = (Terrain)LocalMapGameObject.GetComponent(typeof(Terrain));
		LocalMap.lighting = TerrainLighting.Vertex;
	}
	void Start() {
	}
	void Update() {
	}
}
