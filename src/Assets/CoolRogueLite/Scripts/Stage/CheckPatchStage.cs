/*
 * When enabled, shows the loading animation, runs a patch check, then hides the animation and
 * loads the lobby scene; the check calls back before any yield, so all happens within OnEnable.
 */
using System;
using System.Collections;
using UnityEngine;

public class CheckPatchStage : MonoBehaviour
{
    [SerializeField]
    LoadingPage _loadingPage;

    private void OnEnable()
    {
        var anim = _loadingPage.GetComponent<Animator>();
        anim.SetBool("InOut", true);
        StartCoroutine(CheckPatch(() =>
        {
            anim.SetBool("InOut", false);
            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("LobbyStage.scene", true);
        }));
    }

    IEnumerator CheckPatch(Action finishEvent)
    {
        if (finishEvent != null)
            finishEvent();
        yield break;
    }
}
