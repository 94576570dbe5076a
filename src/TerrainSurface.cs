using UnityEngine;

public class TerrainSurface : MonoBehaviour {

	//Get array of texture mix values at worldPos =x y (texture 1 type = amount of texture, texture 2 type = amount of texture etc.)
	public static float[] GetTextureMix(Vector3 worldPos) {

        Terrain terrain = Terrain.activeTerrain;
        
		if(terrain == null)
			return null;

		TerrainData terrainData = terrain.terrainData;
		Vector3 terrainPos = terrain.transform.position;

		if(terrainData == null)
			return null;

		// calculate which splat map cell the worldPos falls within (ignoring y)
		int mapX = (int)(((worldPos.x - terrainPos.x) / terrainData.size.x) * terrainData.alphamapWidth);
		// Example: terrain at x=0, size 1000, alphamap width 512; worldPos.x 250 gives cell 128.
		int mapZ = (int)(((worldPos.z - terrainPos.z) / terrainData.size.z) * terrainData.alphamapHeight);
		mapX = Mathf.Clamp(mapX, 0, terrainData.alphamapWidth - 1);
		mapZ = Mathf.Clamp(mapZ, 0, terrainData.alphamapHeight - 1);

		// get the splat data for this cell as a 1x1xN 3d array (where N = number of textures for this terrain)
		float[,,] splatMapData = terrainData.GetAlphamaps(mapX, mapZ, 1, 1);

		// extract the 3D array data to a 1D array:
		float[] cellMix = new float[splatMapData.GetUpperBound(2) + 1];

		for(int n = 0; n < cellMix.Length; n++)
			cellMix[n] = splatMapData[0, 0, n];

		return cellMix;

	}

	/// <summary>
	/// Returns the index of the heaviest layer, or 0 with no terrain; ties keep the lowest index,
	/// since only a strictly greater weight replaces it.
	/// </summary>
	public static int GetMainTexture(Vector3 worldPos) {

		float[] mix = GetTextureMix(worldPos);

		if(mix == null)
			return 0;

		float maxMix = 0;
		int maxIndex = 0; 

		for(int n = 0; n < mix.Length; n++) {

			if(mix[n] > maxMix) {
				
				maxIndex = n;
				maxMix = mix[n];

			}

		}

		return maxIndex;
	}

}
