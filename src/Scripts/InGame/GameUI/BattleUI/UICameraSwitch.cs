/*
 * Toggles a scene camera's View animation between playing forward and playing backward from its
 * end each time OnClick runs, ignoring clicks while it is still playing.
 */
using UnityEngine;

public class UICameraSwitch : MonoBehaviour {
	Camera m_SceneCamera;
	bool m_isCameraChange;
	public Animation m_Animation;

	void Start () {
	
	}

	void Update () {
        // Searches each frame until a Camera is found, then takes that camera's Animation,
        // replacing any inspector value.
        if (!(bool)m_SceneCamera)
        {
        	m_SceneCamera = (Camera)FindObjectOfType(typeof(Camera));

        	if ((bool)m_SceneCamera)
        	{
        		m_Animation = m_SceneCamera.GetComponent<Animation>();
        	}
        }
	}

	public void OnClick()
    {
		if ((bool)m_Animation)
        {
			if (!m_Animation.isPlaying)
            {
				m_isCameraChange = !m_isCameraChange;

                if (m_isCameraChange)
                {
                    m_Animation["View"].speed = 1f;
                }
                else
                {
                    m_Animation["View"].time = m_Animation.clip.length;
                    m_Animation["View"].speed = -1f;
                }
				
				m_Animation.Play("View");
			}
		}
	}
}
