/*
 * Shows download progress for a content node and asks the player whether to download it. The
 * downloadSize setter updates the fill bar and the MB text from the current totalSize, so
 * totalSize should be set first. CheckIfDownloadOrNot adds a SoftUpdatesModule if needed and shows
 * a small loading overlay. It polls every 0.1 seconds until the size query answers, then asks yes
 * or no when the size is above zero. The result goes back through finishEvent. CheckStatus plays
 * the closing animation when the page is open, waits one second and reports the error list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPage : MonoBehaviour
{
    private Animator _animatorCache;
    private Animator _animator
    {
        get
        {
            if (_animatorCache == null)
            {
                _animatorCache = GetComponent<Animator>();
            }
            return _animatorCache;
        }
    }

    [SerializeField]
    private Image _processSlider;
    
    [SerializeField]
    private Text _processText;

    [SerializeField]
    private GridItemOnCenter _grid;
    
    private uint _totalSize;
    public uint totalSize
    {
        get
        {
            return _totalSize;
        }
        set
        {
            _totalSize = value;
        }
    }

    private uint _downloadSize;
    public uint downloadSize
    {
        get
        {
            return _downloadSize;
        }
        set
        {
            _downloadSize = value;

            if (totalSize > 0)
            {
                // Fill is the downloaded fraction: 2,500,000 of 10,000,000 bytes gives 0.25,
                // clamped to 0–1.
                _processSlider.fillAmount = Mathf.Clamp((float)_downloadSize / (float)_totalSize, 0f, 1f);
            }
            else
            {
                // With no known total, the bar shows full instead of dividing by zero.
                _processSlider.fillAmount = 1f;
            }

            // Byte counts are shown in megabytes (×1e-6) to one decimal, for example "2.5/10.0
            // MB".
            _processText.text = string.Format("{0:0.0}/{1:0.0} MB", (1e-6f * (float)_downloadSize), (1e-6f * (float)_totalSize));
        }
    }

    private void OnEnable()
    {
        // Disabling the carousel stops its FixedUpdate countdown, so it does not auto-advance
        // while this page is enabled.
        _grid.enabled = false;
    }

    private void OnDisable()
    {
        
    }

    public void CheckIfDownloadOrNot(int nodeID, Action<bool, float> finishEvent)
    {
        StartCoroutine(CheckIfDownloadOrNotCotoutine(nodeID, finishEvent));
    }

    private IEnumerator CheckIfDownloadOrNotCotoutine(int nodeID, Action<bool, float> finishEvent)
    {
        // Without a handler the check is abandoned, since the result would have nowhere to go.
        if (finishEvent == null)
        {
            Debug.LogWarning("錯誤! 沒有指定確認下載大小後的處理動作!");
            yield break;
        }

        // Reuses an existing module on this object so repeated checks do not stack components.
        SoftUpdatesModule asuGetSize = gameObject.GetComponent<SoftUpdatesModule>();
        if (asuGetSize == null)
        {
            asuGetSize = gameObject.AddComponent<SoftUpdatesModule>();
        }

        bool waitingDownloadSize = true;
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        asuGetSize.CheckDownloadSize(nodeID.ToString(),
                                           NodeType.Regist,
                                           (success) =>
                                           {
                                               // The wait ends on the callback whatever its success
                                               // value; the size is read afterwards from
                                               // SoftUpdatesData.
                                               waitingDownloadSize = false;
                                           });

        while (waitingDownloadSize)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The same flag is reused to wait for the confirmation dialog.
        waitingDownloadSize = true;
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        // Total size in megabytes, passed to the dialog text and to finishEvent.
        float totalSize = (1e-6f * (float)(SoftUpdatesData.Instance.ProgressInfo.TotalSize));
        bool askDownload = false;
        if (totalSize > 0)
        {
            string content = string.Format(LanguageParser.GetText("DownloadMessage"), totalSize);
            MonoSingleton<UIManager>.Instance.m_UILoading
               .ShowCheckMsg(content,
                             false,
                             () =>
                             {
                                 // Only this dialog callback sets askDownload; the other two end
                                 // the wait and leave it false.
                                 waitingDownloadSize = false;
                                 askDownload = true;
                             },
                             () =>
                             {
                                 waitingDownloadSize = false;
                             },
                             null,
                             () =>
                             {
                                 waitingDownloadSize = false;
                             },
                             false,
                             "Yes",
                             "No");
            while (waitingDownloadSize)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            // Nothing to download counts as agreeing, so the caller proceeds without a prompt.
            askDownload = true;
        }

        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();


        // Reports the decision and the size in MB; the handler is known to be non-null from the
        // check at the start.
        finishEvent(askDownload, totalSize);

    }

    public void CheckStatus(int nodeID, Action<List<SoftUpdatesData.ErrorCode>> finishEvent)
    {
        StartCoroutine(CheckPatchAndDownload(nodeID, finishEvent));
    }

    private bool _uiOpened = false;

    private IEnumerator CheckPatchAndDownload(int nodeID, Action<List<SoftUpdatesData.ErrorCode>> finishEvent)
    {
        // An open page plays its "Out" trigger and is marked closed before the one-second wait.
        if (_uiOpened)
        {
            _animator.SetTrigger("Out");
            _uiOpened = false;
        }

        yield return new WaitForSeconds(1f);
        
        if (finishEvent != null)
        {
            // Passes null when no SoftUpdatesData instance exists, so the handler must accept a
            // null list.
            finishEvent(SoftUpdatesData.Instance == null ? null : SoftUpdatesData.Instance.errorCodeList);
        }
    }
}
