/*
 * Cycles a material's main texture through a list, advancing one entry each time the accumulated
 * frame time reaches the interval and wrapping back to the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeTexture : MonoBehaviour {
	public float changeTime;
	public List<Texture> texturelist;
	public Material material;
	float timer;
	int textureIndex;
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if (changeTime<=timer) {
			timer = 0;
			textureIndex++;
			if(texturelist.Count<=textureIndex){
				textureIndex=0;
			}
			material.mainTexture = texturelist[textureIndex];
		}
	}
}
