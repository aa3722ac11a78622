/*
 * Flickers the light each frame: Perlin noise at a random x and the current time lerps intensity
 * between the two bounds.
 */
using UnityEngine;

public class FireLightScript : MonoBehaviour
{
	public Light fireLight;
	float random;
	public float minIntensity = 0.25f;
	public float maxIntensity = 0.5f;

	void Update()
	{
		random = Random.Range(0.0f,150.0f);
		float noise = Mathf.PerlinNoise(random,Time.time);
		fireLight.GetComponent<Light>().intensity  = Mathf.Lerp(minIntensity,maxIntensity,noise);
	}
}
