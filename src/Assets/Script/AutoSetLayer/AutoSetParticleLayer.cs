/*
 * Puts this particle system's Renderer on the Default sorting layer, one sortingOrder above its
 * nearest ancestor Canvas, so the particles draw over that Canvas.
 */
using UnityEngine;

/// <summary>
/// 依上層Canvas的排序, 設定粒子Renderer的排序
/// </summary>
public class AutoSetParticleLayer : MonoBehaviour {
	private ParticleSystem ps;
	private bool alreadySetted = false;
	private Transform m_currentTf = null;
	void Awake()
	{
		ps = GetComponent<ParticleSystem>();
		m_currentTf = this.transform;
	}

	// Update is called once per frame
	void Update () {
		if (ps == null)
		{
			return;
		}

		if (alreadySetted == true)
		{
			return;
		}

		if (m_currentTf == null)
		{
			return;
		}

		// Continues upward from where the last search stopped. A Canvas order of 5 gives 6.
		// Reaching the root leaves m_currentTf null, so later frames return early.
		do
		{
			m_currentTf = m_currentTf.parent;
			if (m_currentTf == null)
			{
				return;
			}
			Canvas canvasCompnt = m_currentTf.GetComponent<Canvas>();
			if (canvasCompnt != null)
			{
				// Particle's Renderer
				Renderer particleRenderer = GetComponent<Renderer>();
				if (particleRenderer == null)
				{
					return;
				}
				// 說明：如果 StartupPage 中的Sprite，選用 "Pixel Perfect"，就要設定 GetComponent<Renderer>().sortingLayerName = "Default";
				particleRenderer.sortingLayerName = "Default"; 
				particleRenderer.sortingOrder = canvasCompnt.sortingOrder + 1;
				alreadySetted = true;
				return;
			}

		} while(m_currentTf != null);
	}
}
