/*
 * Each frame offsets the local position from where it was at Awake by smooth Perlin noise, giving
 * a continuous shake.
 */
using UnityEngine;

/// <summary> Perlin 雜訊產生震動效果 </summary>
public class PerlinNoiseShake : MonoBehaviour {
	[Header("Editor Param.")]
	public float xOffsetScale = 1.0f;
	public float yOffsetScale = 1.0f;
	[Space(10)]
	public float xScale = 1.0f;
	public float yScale = 1.0f;

	[Header("Runtime Value.")]
	public Vector3 originalPosition;
	public float zOffsetScale;

	void Awake()
	{
		originalPosition = transform.localPosition;
	}
	
	void Update () {
		// PerlinNoise returns roughly 0..1, so subtracting 0.5 and doubling gives about -1..1
		// before scaling; x and y sample separate lines of the noise field.
		float xOffset = xOffsetScale * 2 * (Mathf.PerlinNoise(Time.time * xScale , 0	    				) - 0.5f);
		float yOffset = yOffsetScale * 2 * (Mathf.PerlinNoise(0						, Time.time * yScale) - 0.5f);

		// zOffsetScale defaults to zero, so there is no z shake unless it is set.
		float zOffset = zOffsetScale * 2 * (Mathf.PerlinNoise(Time.time * xScale , Time.time * yScale	) - 0.5f);

		Vector3 offset = new Vector3(xOffset , yOffset , zOffset);
		transform.localPosition = originalPosition + offset;
	}
}
