/*
 * Drives one orb's physics, state and appearance: spawning, flying up, dropping, freezing and
 * being reset. Its state moves between Moving, Covered, Discovered and Disabled. It queues cover,
 * discover, enable and disable animations and swaps the shell material for see-through effects.
 * Callers use IsOrbMoving to wait until orbs settle. OrbResetDisable starts a timer, and when that
 * runs out Update disables the orb and sends it flying.
 */
using System;
using UnityEngine;
using EnumCollection;

public class OrbSE : MonoBehaviour {
	public Transform								m_CaseTransForm;
	public Animation								m_Animation;

	public Transform								m_UpDownCaseTransForm;
	public Animation								m_UpDownCaseAnimation;

	public Rigidbody								m_Rigidbody;
	public MeshCollider								m_MeshCollider;

	public MeshRenderer								m_ShellMesh;

	public GameObject								m_CenterMesh;
	public GameObject								m_ColorMesh;
	public GameObject								m_GrayMesh;

	public Material									m_OriginalShellMaterial;
	public Material									m_TransParentShellMaterial;

	public TypeList									OrbType;

	[HideInInspector]
	public int										m_BonusID;
	public int										m_OrbID							= 0;


	bool											m_isPrespective						= false;
	float											m_WaitResetTime						= 0f;

	public OrbLandmineState							m_LandmineState;
	public int										m_LandmineHP						= 0;

	public enum OrbLandmineState
	{
		None			= -1,
		Player			= 0,
		Enemy			= 1,
	}

	public enum OrbStateList
	{
		Moving,
		Covered,
		Discovered,
		Disabled,
	}

	public OrbStateList CurrentState = OrbStateList.Moving;

	void Start() 
	{
		// On spawn the orb is pushed 50 units down with gravity off, starts Moving and carries no
		// landmine.
		CurrentState									= OrbStateList.Moving;
		transform.position								+= new Vector3( 0f , -50 ,  0f );
		
		m_Rigidbody.useGravity							= false;
		m_isPrespective									= false;
		m_LandmineState = OrbLandmineState.None;
	}
	
	void Update () 
	{
		// The countdown fires once: when it crosses zero the orb is disabled and launched upward,
		// and the timer stays at or below zero afterwards.
		if(m_WaitResetTime > 0f)
		{
			m_WaitResetTime -= Time.deltaTime;

			if(m_WaitResetTime <= 0f)
			{
				SetDisabled();
				OrbFly();
			}
		}

	}

	void UpdateOrbState()
	{
		// At rest, a case rolled to 178–182 degrees about z counts as Discovered; any other
		// resting angle counts as Covered.
		if(m_Rigidbody.velocity.magnitude == 0)
		{
			if( m_CaseTransForm.rotation.eulerAngles.z >= 178f 
			   && m_CaseTransForm.rotation.eulerAngles.z <= 182f )
			{
				CurrentState							= OrbStateList.Discovered;		
			}
			else
			{
				CurrentState							= OrbStateList.Covered;
			}
		}
		else
		{
			CurrentState								= OrbStateList.Moving;
		}
	}

	/// <summary>
	/// Returns true while the orb moves. A resting orb above the scene's y border is nudged with a
	/// large explosion force from a point offset by ±0.25 in x and z. It is still reported as
	/// moving until it settles below the border. The border defaults to -19.7 and is overridden for
	/// Scene04 to Scene06.
	/// </summary>
	public bool IsOrbMoving()
	{
		if(m_Rigidbody.velocity.magnitude == 0)
		{
			float border = -19.7f;

			if(MonoSingleton<SceneManager>.Instance.m_CurrentSceneObject.name == "Scene04")
			{
				border = -19.56f;
			}
			else if(MonoSingleton<SceneManager>.Instance.m_CurrentSceneObject.name == "Scene05")
			{
				border = -18.73f;
			}
			else if(MonoSingleton<SceneManager>.Instance.m_CurrentSceneObject.name == "Scene06")
			{
				border = -19.56f;
			}

			if(transform.localPosition.y > border)
			{
				Vector3 offset = new Vector3(-0.25f + UnityEngine.Random.Range(0f,0.5f),-0.15f,-0.25f + UnityEngine.Random.Range(0f,0.5f));
				m_Rigidbody.AddExplosionForce (70000f,transform.position + offset,0f);
				return true;
			}

			return false;
		}

		return true;
	}

	/// <summary>
	/// Sends the orb straight up at 12.5 units per second with gravity off and collisions enabled.
	/// </summary>
	public void OrbFly()
	{
		m_Rigidbody.constraints							= RigidbodyConstraints.None;
		m_Rigidbody.useGravity							= false;
		m_MeshCollider.enabled							= true;
		m_MeshCollider.isTrigger						= false;
		if( m_Rigidbody )
		{
			m_Rigidbody.velocity						= Vector3.up * 12.5f;
		}
	}

	public void OrbDown()
	{
		m_Rigidbody.useGravity = true;
	}

	public void OrbResetDisable(float time)
	{
		m_WaitResetTime = time;
	}

	public void CloseGravity()
	{
		m_Rigidbody.useGravity							= false;
		m_MeshCollider.isTrigger						= true;
	}

	/// <summary>
	/// The last assignment wins, so the orb ends with only its position frozen and rotation free,
	/// gravity off and its collider a trigger.
	/// </summary>
	public void FreezePosition()
	{
		m_Rigidbody.constraints							= RigidbodyConstraints.FreezeAll;
		m_Rigidbody.useGravity							= false;
		m_MeshCollider.isTrigger						= true;
		m_Rigidbody.constraints							= RigidbodyConstraints.None;
		m_Rigidbody.constraints							= RigidbodyConstraints.FreezePosition;
	}


	/// <summary>
	/// Restores physics, scale and all three rotations to zero, marks the orb Moving and queues the
	/// enable animation.
	/// </summary>
	public void UnFreezePosition()
	{
		m_Rigidbody.constraints							= RigidbodyConstraints.None;
		m_Rigidbody.useGravity							= true;
		m_MeshCollider.enabled							= true;
		m_MeshCollider.isTrigger						= false;
		if( m_CaseTransForm.localScale != new Vector3(1,1,1) )
		{
			m_CaseTransForm.localScale					= new Vector3(1,1,1);
		}
		transform.Rotate( new Vector3(0,0,0), 0f );
		transform.localEulerAngles						= new Vector3(0, 0, 0);
		m_UpDownCaseTransForm.localEulerAngles			= new Vector3(0, 0, 0);
		m_CaseTransForm.localEulerAngles				= new Vector3(0, 0, 0);

		transform.localRotation							= Quaternion.Euler(0f,0f,0f);
		m_UpDownCaseTransForm.localRotation				= Quaternion.Euler(0f,0f,0f);
		m_CaseTransForm.localRotation					= Quaternion.Euler(0f,0f,0f);

		CurrentState									= OrbStateList.Moving;

		m_Animation.PlayQueued( "SetEnable" );

		// The small x velocity keeps the magnitude above zero, so IsOrbMoving reports true until
		// physics brings the orb to rest.
		m_Rigidbody.velocity							= new Vector3(0.1f,0f,0f);
	}

	public void SetDisCovered()
	{
		// Only a Covered orb can be uncovered; other states leave both state and animation
		// unchanged.
		if( CurrentState == OrbStateList.Covered )
		{
			CurrentState								= OrbStateList.Discovered;
			m_Animation.PlayQueued( "SetDiscover" );
		}
	}

	public void SetCovered()
	{
		// With the orb between 100 and 260 degrees about z, an unrotated up-down case plays its
		// own animation, otherwise the cover animation is queued. Outside that range the cover
		// animation plays only when the up-down case is unrotated.
		if( 100f <= transform.rotation.eulerAngles.z && transform.rotation.eulerAngles.z <= 260f )
		{
			if( m_UpDownCaseTransForm.localRotation.eulerAngles.z == 0f )
			{
				m_UpDownCaseAnimation.Play();
			}
			else
			{
				m_Animation.PlayQueued( "SetCover" );
			}
		}
		else
		{
			if( m_UpDownCaseTransForm.localRotation.eulerAngles.z == 0f )
			{
				m_Animation.PlayQueued( "SetCover" );
			}
		}
	}

	public void SetResetCovered()
	{
		// Orbs in the 100–260 degree range also play the up-down animation and are registered with
		// the AI process; every call ends in Covered.
		if( 100f <= transform.rotation.eulerAngles.z && transform.rotation.eulerAngles.z <= 260f )
		{
			m_UpDownCaseAnimation.Play();
			MonoSingleton<StageManager>.Instance.m_AIProcess.AddSaveOrb(this);
		}
		CurrentState									= OrbStateList.Covered;
	}

	public void SetDisabled()
	{
		// The opaque shell is restored before disabling, so a disabled orb never stays
		// see-through.
		BeUnTransparent();
		CurrentState									= OrbStateList.Disabled;
		m_Animation.PlayQueued( "SetDisable" );
	}
	public void ResetPosition()
	{
	}
	
	public void DebugBeTransparent()
	{
		if( m_ShellMesh != null )
		{
			m_ShellMesh.material						= m_TransParentShellMaterial;
		}
	}
	
	public void DebugBeUnTransparent()
	{
		if( m_ShellMesh != null )
		{
			m_ShellMesh.material						= m_OriginalShellMaterial;
		}
	}


	/// <summary>
	/// Unlike the debug variant, this also sets the flag read by IsTransparent; nothing changes
	/// when there is no shell mesh.
	/// </summary>
	public void BeTransparent()
	{
		if( m_ShellMesh != null )
		{
			m_ShellMesh.material						= m_TransParentShellMaterial;
			m_isPrespective							= true;
		}
	}

	public void BeUnTransparent()
	{
		if( m_ShellMesh != null )
		{
			m_ShellMesh.material						= m_OriginalShellMaterial;
			m_isPrespective							= false;
		}
	}

	public bool IsTransparent()
	{
		return m_isPrespective;
	}

	void OnCollisionEnter(Collision _Collision)
	{
		// The landing sound plays only during the SetOrbs phase and only on contact with an object
		// named "Ground".
		if( MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase() == StagePhaseList.SetOrbs )
		{
			if( _Collision.gameObject.name == "Ground" )
			{
				MonoSingleton<AudioManager>.Instance.PlayBattleSE( 128 );
			}
		}
	}
}
