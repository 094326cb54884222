/*
 * Shows a team as 3D models: the captain and four pets sit on five seat transforms, with item, orb
 * and dice prefabs under their own anchors. SetTeam rebuilds every model only when it gets a
 * different team object, and a null team clears them. The Change methods swap one model at a time.
 * Each one starts a background animator's "Change" trigger and waits for its "CheckPoint" state
 * before destroying the old model and spawning the new one. OnDisable clears everything, including
 * the stored team, so the next SetTeam after re-enabling loads again even for the same packet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITeamBoat : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Player m_Player;
    public ModelManager m_ModelManager;
    /// <summary>
    /// Team whose models are shown; it is compared by reference and left unchanged by the Change
    /// methods.
    /// </summary>
    public Packet.team m_CurrentPresentTeam;
    [Header("Editor Ref.")]
    public Animator m_ItemAnimator;
    public Animator m_ItemBGAnimator;
    public Transform m_ItemTransform;
    public Animator m_OrbAnimator;
    public Animator m_OrbBGAnimator;
    public Transform m_OrbTransform;
    public Animator m_DiceAnimator;
    public Animator m_DiceBGAnimator;
    public Transform m_DiceTransform;
	public Animator[] m_CharacterAnimator;
    public Transform[] m_CharacterTransform;
    public Animator[] m_CharacterBGAnimator;
	public SpriteRenderer m_BoatNumSpriteRenderer;

    /// <summary>
    /// Caches the singletons; SetTeam repeats this lookup in case it runs before Awake.
    /// </summary>
    void Awake() {
        m_Player = MonoSingleton<Player>.Instance;
        m_ModelManager = MonoSingleton<ModelManager>.Instance;
    }
    /// <summary>
    /// Sets Hero_In on the first Animator found on each seat or beneath it; empty seats are
    /// skipped.
    /// </summary>
    void OnEnable() {
        foreach(Transform cache in m_CharacterTransform) {
            Animator animator;
            animator = cache.GetComponentInChildren<Animator>();
            if(animator != null) {
                animator.SetBool("Hero_In", true);
            }
        }
    }
    /// <summary>
    /// Clearing the team here means a later SetTeam with the same packet no longer matches by
    /// reference, so the models are rebuilt.
    /// </summary>
    void OnDisable() {
        ReleaseAllModel();
        m_CurrentPresentTeam = null;
    }
    public void SetTeam(Packet.team _Team) {
        if(m_Player == null) {
            m_Player = MonoSingleton<Player>.Instance;
            m_ModelManager = MonoSingleton<ModelManager>.Instance;
        }
        // Passing the same team object again does nothing, and a null team removes all models.
        if(_Team != null && m_CurrentPresentTeam != _Team) {
            m_CurrentPresentTeam = _Team;
            ReleaseAllModel();
            LoadAllModel();
        } else if(_Team == null) {
            ReleaseAllModel();
            m_CurrentPresentTeam = null;
        }
    }
    /// <summary>
    /// Needs m_CurrentPresentTeam set, with at least four pets; heroAry index i goes to seat
    /// m_CharacterTransform[i], so the captain sits in seat 0 and pet n in seat n+1.
    /// </summary>
    public void LoadAllModel() {
        string[] heroAry = {IDConverter.GetStringID(m_CurrentPresentTeam.captain),
                            IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[0].pet_code),
                            IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[1].pet_code),
                            IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[2].pet_code),
                            IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[3].pet_code)};
        // Load model
        for(int i = 0; i < 5; i++) {
            m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(heroAry[i],
                                                                                   m_CharacterTransform[i],
                                                                                   Vector3.one,
                                                                                   Vector3.zero,
                                                                                   false);
        }

        // An item_code of 0 means no item, and the empty string skips the item prefab; orb and
        // dice have no such check.
        string itemID = m_CurrentPresentTeam.item_code == 0 ? "" : IDConverter.GetStringID(m_CurrentPresentTeam.item_code);
		string orbID = IDConverter.GetStringID(m_CurrentPresentTeam.bead_code);
        string diceID = IDConverter.GetStringID(m_CurrentPresentTeam.dice_code);
        if(!string.IsNullOrEmpty(itemID)) {
            GameObject go;
            // Each spawned prefab is parented to its anchor, reset to local zero at unit scale,
            // and moved to layer 9 along with its children.
            go = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Item/"+itemID)) as GameObject;
            go.transform.SetParent(m_ItemTransform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetLayerRecursively(9);
        }
        if(!string.IsNullOrEmpty(orbID)) {
            GameObject go;
            // The orb ID names both the folder and the prefab, so an ID "X" loads
            // "Prefab/Orb/X/X".
            go = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/"+orbID+"/"+orbID)) as GameObject;
            go.transform.SetParent(m_OrbTransform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetLayerRecursively(9);
        }
        if(!string.IsNullOrEmpty(diceID)) {
            GameObject go;
            go = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Dice/"+diceID)) as GameObject;
            go.transform.SetParent(m_DiceTransform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetLayerRecursively(9);
        }
    }
    /// <summary>
    /// The default of -1 clears every seat, and any other value clears only that seat. Destroy
    /// takes effect at the end of the frame, so the children are still present until then.
    /// </summary>
    public void ReleaseCharacterModel(int _SeatIndex = -1) {
        if(_SeatIndex == -1) {
			foreach(Transform cache in m_CharacterTransform) {
				foreach(Transform child in cache) {
					Destroy(child.gameObject);
				}
			}
        } else {
                foreach(Transform child in m_CharacterTransform[_SeatIndex]) {
                    Destroy(child.gameObject);
                }
        }
    }
    public void ReleaseItemModel() {
        foreach(Transform child in m_ItemTransform) {
            Destroy(child.gameObject);
        }
    }
    public void ReleaseOrbModel() {
        foreach(Transform child in m_OrbTransform) {
            Destroy(child.gameObject);
        }
    }
    public void ReleaseDiceModel() {
        foreach(Transform child in m_DiceTransform) {
            Destroy(child.gameObject);
        }
    }
    public void ReleaseAllModel() {
        ReleaseCharacterModel();
        ReleaseItemModel();
        ReleaseOrbModel();
        ReleaseDiceModel();
    }

    public void ChangeCharacter(int _SeatIndex, string _CharacterID) {
        StartCoroutine(ChangeCharacterCoroutine(_SeatIndex, _CharacterID));
    }

    /// <summary>
    /// Polls once per frame until layer 0 of the seat's background animator is in "CheckPoint", so
    /// the model swap happens at that point of the transition. Until that state is reached, the old
    /// model stays.
    /// </summary>
    IEnumerator ChangeCharacterCoroutine(int _SeatIndex, string _CharacterID) {
        m_CharacterBGAnimator[_SeatIndex].SetTrigger("Change");
        while(!m_CharacterBGAnimator[_SeatIndex].GetCurrentAnimatorStateInfo(0).IsName("CheckPoint")) {
            yield return null;
        }
        if(m_CharacterTransform[_SeatIndex].childCount > 0) {
            foreach(Transform child in m_CharacterTransform[_SeatIndex]) {
                Destroy(child.gameObject);
            }
        }
        m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_CharacterID,
                                                                               m_CharacterTransform[_SeatIndex],
                                                                               Vector3.one,
                                                                               Vector3.zero,
                                                                               false);
    }

    public void ChangeItem(string _ItemID) {
        StartCoroutine(ChangeItemCoroutine(_ItemID));
    }

    IEnumerator ChangeItemCoroutine(string _ItemID) {
        m_ItemBGAnimator.SetTrigger("Change");
        while(!m_ItemBGAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint")) {
            yield return null;
        }
        foreach(Transform child in m_ItemTransform) {
            Destroy(child.gameObject);
        }
        Object loadObj;
        loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Item/"+_ItemID);
        LoadItemModelReaction(loadObj);
    }

    /// <summary>
    /// Same placement as in LoadAllModel: parented to the item anchor, local origin, unit scale,
    /// layer 9.
    /// </summary>
    private void LoadItemModelReaction(Object _LoadedObj) {
        GameObject go;
        go = Instantiate(_LoadedObj) as GameObject;
        go.transform.SetParent(m_ItemTransform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetLayerRecursively(9);
    }

    public void ChangeOrb(string _OrbID) {
        StartCoroutine(ChangeOrbCoroutine(_OrbID));
    }

    IEnumerator ChangeOrbCoroutine(string _OrbID) {
        m_OrbBGAnimator.SetTrigger("Change");
        while(!m_OrbBGAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint")) {
            yield return null;
        }
        foreach(Transform child in m_OrbTransform) {
            Destroy(child.gameObject);
        }
        string orbPath;
        // Uses the same doubled-ID path as LoadAllModel.
        orbPath = "Prefab/Orb/"+_OrbID+"/"+_OrbID;
        GameObject go;
        Object loadObj;
        loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset(orbPath);
        go = Instantiate(loadObj) as GameObject;
        go.transform.SetParent(m_OrbTransform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetLayerRecursively(9);
    }

    public void ChangeDice(string _DiceID) {
        StartCoroutine(ChangeDiceCoroutine(_DiceID));
    }

    IEnumerator ChangeDiceCoroutine(string _DiceID) {
        m_DiceBGAnimator.SetTrigger("Change");
        while(!m_DiceBGAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint")) {
            yield return null;
        }
        foreach(Transform child in m_DiceTransform) {
            Destroy(child.gameObject);
        }
        GameObject go;
        Object loadObj;
        loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Dice/"+_DiceID);
        go = Instantiate(loadObj) as GameObject;
        go.transform.SetParent(m_DiceTransform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetLayerRecursively(9);
    }
}
