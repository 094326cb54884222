/*
 * Keeps a scene's object references and its lighting, reflection, fog, halo and flare settings.
 * Reset captures them from the global RenderSettings in the editor, and Awake writes them back
 * when the scene loads.
 */
using UnityEngine;

public class SceneRoot : MonoBehaviour
{
	[Header("Editor Ref")]
	public OrbManager m_OrbManager;

	/// <summary>
	/// Holds two character positions, filled by Reset from the objects named CharacterPos1 and
	/// CharacterPos2.
	/// </summary>
	public Transform[] m_Scenepos = new Transform[2];

	public Camera m_SceneCam;

	[Header("Editor Param")]
	public Material m_Skybox;

	public Light m_Sun;

	public Color m_AmbientLight;

	public float m_AmbientIntensity;

	public float m_ReflectionSources;

	public int m_RelectionSourceResolution;

	public float m_ReflectionIntensity;

	public int m_ReflectionBounces;

	public float m_RealtimeResolution;

	public bool m_PrecomputedRealtimeGI;

	public bool m_Fog;

	public Color m_FogColor;

	public FogMode m_FogMode;

	public float m_FogStartDistance;

	public float m_FogEndDistance;

	public float m_FogDensity;

	public float m_HaloStrength;

	public float m_FlareFadeSpeed;

	public float m_FlareStrength;

	private void Reset()
	{
		// Unity calls Reset in the editor when the component is added or reset. GameObject.Find
		// matches exact names in loaded scenes, so each named object must exist, or the chained
		// call fails on null.
		m_OrbManager = GameObject.Find("OrbManager").GetComponent<OrbManager>();
		m_SceneCam = GameObject.Find("Camera").GetComponent<Camera>();
		m_Scenepos[0] = GameObject.Find("CharacterPos1").transform;
		m_Scenepos[1] = GameObject.Find("CharacterPos2").transform;
		m_Skybox = RenderSettings.skybox;
		m_AmbientLight = RenderSettings.ambientLight;
		m_AmbientIntensity = RenderSettings.ambientIntensity;
		m_RelectionSourceResolution = RenderSettings.defaultReflectionResolution;
		m_ReflectionIntensity = RenderSettings.reflectionIntensity;
		m_ReflectionBounces = RenderSettings.reflectionBounces;
		m_Fog = RenderSettings.fog;
		m_FogColor = RenderSettings.fogColor;
		m_FogDensity = RenderSettings.fogDensity;
		m_FogMode = RenderSettings.fogMode;
		m_FogStartDistance = RenderSettings.fogStartDistance;
		m_FogEndDistance = RenderSettings.fogEndDistance;
		m_HaloStrength = RenderSettings.haloStrength;
		m_FlareFadeSpeed = RenderSettings.flareFadeSpeed;
		m_FlareStrength = RenderSettings.flareStrength;
	}

	private void Awake()
	{
		// RenderSettings are global, so loading this scene replaces whatever lighting and fog an
		// earlier scene applied.
		RenderSettings.skybox = m_Skybox;
		RenderSettings.ambientLight = m_AmbientLight;
		RenderSettings.defaultReflectionResolution = m_RelectionSourceResolution;
		RenderSettings.reflectionIntensity = m_ReflectionIntensity;
		RenderSettings.reflectionBounces = m_ReflectionBounces;
		RenderSettings.fog = m_Fog;
		RenderSettings.fogMode = m_FogMode;
		RenderSettings.fogColor = m_FogColor;
		RenderSettings.fogDensity = m_FogDensity;
		RenderSettings.fogStartDistance = m_FogStartDistance;
		RenderSettings.fogEndDistance = m_FogEndDistance;
		RenderSettings.haloStrength = m_HaloStrength;
		RenderSettings.flareFadeSpeed = m_FlareFadeSpeed;
		RenderSettings.flareStrength = m_FlareStrength;
	}
}
