/*
 * Keeps one content scene loaded under this singleton. Switching scenes destroys the current root
 * object, unloads its scene, then starts a coroutine that loads the new scene through
 * ResourceManager. The coroutine finds the root GameObject named after the scene and parents it to
 * this object. m_CurrentScene and m_IsSceneLoadComplate carry state across loads. The flag is
 * false from the start of a switch until the root has been parented. A dice object from the
 * "Battle" scene is loaded alongside the main scene and is removed by Release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SceneManagement = UnityEngine.SceneManagement.SceneManager;

public class SceneManager : MonoSingleton<SceneManager>
{
    /// <summary>
    /// Root object of the loaded scene, found by the scene's name and parented under this object.
    /// </summary>
    public GameObject   m_CurrentSceneObject;

    // only used by Lobby (dice)
    public GameObject   m_DiceSceneObject;

    public LobbySceneRoot m_LobbySceneRoot;
    //------------------------------------------------------------
    private  bool   m_IsSceneLoadComplate = true;
	private string	m_CurrentScene = "";
    public enum SceneList
    {
        Lobby, Desert, SkyTree, Scene01, Scene02, Scene03, Scene04, ArenaBox
    }
    //------------------------------------------------------------
    public void LoadScene<T>(T targetScene)
    {
        // The target is compared by its ToString, so SceneList.Lobby matches "Lobby". Asking for
        // the scene already loaded does nothing.
        if(m_CurrentScene.Equals(targetScene.ToString()))
        {
            return;
        }
        else
        {
            // Callers polling IsSceneLoadComplate see false until the coroutine finishes.
            m_IsSceneLoadComplate = false;
            //先刪除目前場景
            if (m_CurrentSceneObject != null) //不為空
            {
                Destroy(m_CurrentSceneObject);
                m_CurrentSceneObject = null;
                SceneManagement.UnloadScene(m_CurrentScene.ToString());
            }
            //再開始載入場景
            StartCoroutine(LoadSceneCoroutine(targetScene));
        }
    }
    //------------ Coroutine --------------------------
    IEnumerator LoadSceneCoroutine<T>(T targetScene, System.Action finishEvent = null)
    {
        //載入
        bool waiting = true;
        // The callback clears waiting, which ends the polling loop below. This overload appends
        // ".unity" to the name; the string overload does not.
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(targetScene.ToString() + ".unity", true, () => waiting = false);
        while (waiting) yield return new WaitForSeconds(0.01f);

        m_CurrentScene = targetScene.ToString();

        //find
        while (m_CurrentSceneObject == null)
        {
            yield return new WaitForSeconds(0.01f);  //要加這個避免Unity版本不同造成FindObjectById失敗
            m_CurrentSceneObject = GameObject.Find(m_CurrentScene);  //要放在while迴圈內尋找，因為異步載入下，尋找失敗時會回傳null
        }
        m_CurrentSceneObject.transform.SetParent(transform);     //設定父層

        m_IsSceneLoadComplate = true;

        // Only the Lobby triggers a LobbySceneRoot lookup. The lookup searches this object's
        // children, which now include the newly parented scene root.
        if (m_CurrentScene == "Lobby")
            m_LobbySceneRoot = GetComponentInChildren<LobbySceneRoot>();
        else
            m_LobbySceneRoot = null;

        if (finishEvent != null)
            finishEvent();

        // Runs after finishEvent, once the previous scene's objects are gone.
        Resources.UnloadUnusedAssets();
    }

    public  void LoadScene(string sceneName, System.Action finishEvent = null)
    {
        if(m_CurrentScene.Equals(sceneName))
        {
            return;
        }
        else
        {
            m_IsSceneLoadComplate = false;
            //先刪除目前場景
            if (m_CurrentSceneObject != null) //不為空
            {
                Destroy(m_CurrentSceneObject);
                m_CurrentSceneObject = null;
                SceneManagement.UnloadScene(m_CurrentScene.ToString());
            }
            //再開始載入場景
            StartCoroutine(LoadSceneCoroutine(sceneName, finishEvent));
        }
    }
    //------------ Coroutine --------------------------
    IEnumerator LoadSceneCoroutine(string targetScene, System.Action finishEvent = null)
    {
        // A null or empty name ends the coroutine before any load. While m_CurrentScene is still
        // "", an empty name has already returned at the Equals check in LoadScene.
        if(string.IsNullOrEmpty(targetScene))
        {
            yield break;
        }

        //載入
        yield return MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(targetScene, true, null);
        // This version yields whatever LoadLevelAsync returns instead of polling a callback, and
        // looks up the root once.
        m_CurrentScene = targetScene;

        //find
        m_CurrentSceneObject = GameObject.Find(targetScene);
        m_CurrentSceneObject.transform.SetParent(transform);     //設定父層


        m_IsSceneLoadComplate = true;
        if (finishEvent != null)
            finishEvent();
    }
    //-------------------------------------------------
    public  bool    IsSceneLoadComplate()
    {
        return m_IsSceneLoadComplate;
    }
    //------------------------------------------------------------
    public  void    Release()
    {
        //先刪除目前場景
        if (m_CurrentSceneObject != null) //不為空
        {
            Destroy(m_CurrentSceneObject);
            m_CurrentSceneObject = null;
            // The isLoaded check skips UnloadScene when the scene is no longer loaded.
            if (SceneManagement.GetSceneByName(m_CurrentScene.ToString()).isLoaded)
                SceneManagement.UnloadScene(m_CurrentScene.ToString());
        }

        if (m_DiceSceneObject != null)  //不為空
        {
            Destroy(m_DiceSceneObject);
            m_DiceSceneObject = null;
            // The dice object comes from the "Battle" scene, so that scene is unloaded with it.
            SceneManagement.UnloadScene("Battle");
        }

		// Clearing the name lets a later LoadScene of the same scene run again.
		m_CurrentScene = "";
        m_LobbySceneRoot = null;

        Resources.UnloadUnusedAssets();
    }

    #region Dice
    public  void    LoadDiceScene()
    {
        //先刪除目前場景
        if (m_DiceSceneObject != null) //不為空
        {
            // The field keeps pointing at the destroyed object until the coroutine assigns the new
            // one.
            Destroy(m_DiceSceneObject);
        }
        //再開始載入場景
        StartCoroutine(LoadDiceSceneCoroutine());
    }
    //------------ Coroutine --------------------------
    IEnumerator LoadDiceSceneCoroutine()
    {
        //載入
        bool waiting = true;
        // Polls once per frame, unlike the 0.01 s wait used for the main scene.
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("Battle", true, () => waiting = false);
        while (waiting) yield return null;

        //find
        m_DiceSceneObject = GameObject.Find("DiceThrowThing");        //取得場景物件
        m_DiceSceneObject.transform.SetParent(transform);     //設定父層
    }
    #endregion
    //------------------------------------------------------------
}
