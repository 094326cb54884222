/*
 * Drives the end-of-stage result panel for three modes: versus battles, the Bonus2 bonus stage,
 * and all other (story) stages. A caller first sets the winner with SetWinner and then calls
 * PlayResultBoardUI. That method fills the panel with the player's current totals and sends a
 * result request, whose reply arrives in one of the Show...Result callbacks. Those callbacks
 * record the gained gold, gems and points, build hidden reward icons into m_BonusList and set
 * m_isResultPlaying. Update then advances a per-mode step machine on m_ResultPlayStep, timed by
 * m_WaitAddScoreTime, revealing the rewards until m_isResultFinish is set; it also runs a 5 second
 * reply timeout that offers to resend the request.
 */
using System.Collections.Generic;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.Common.Utilities;
using UnityEngine;
using UnityEngine.UI;


///<summary>
/// class UIResult
/// 
/// パネルに表示するストーリー／バトル／チャレンジの結果クラス.
///<summary>
public class UIResult : MonoBehaviour
{
    /// <summary>
    /// Scene references assigned in the Inspector; each mode has its own texts, sliders, animator,
    /// reward grid and "+N" labels, and each mode branch below writes only to its own set.
    /// </summary>
    [Header("Editor Ref.")]
    //画面に表記変数、スクリプトクラス
    public Text                 m_StoryMoneyText;
    public Text                 m_StoryDiamondText;
    public Text                 m_StoryRankText;
    public Text                 m_StoryPointText;
    public Slider               m_StoryPointSlider;
    
    public Text                 m_VersusMoneyText;
    public Text                 m_VersusDiamondText;
    public Text                 m_VersusRankText;
    public Text                 m_VersusPointText;
    public Text                 m_VersusAddPointText;
    public Slider               m_VersusPointSlider;

    public Text                 m_BonusMoneyText;
    public Text                 m_BonusDiamondText;
    public Text                 m_BonusRankText;
    public Text                 m_BonusPointText;
    public Slider               m_BonusPointSlider;

    public Animator             m_StoryAnimator;
    public Animator             m_VersusAnimator;
    public Animator             m_BonusAnimator;
    public Text                 m_StoryScoreText;
    public Text                 m_VersusGetPointText;
    public Text                 m_BonusGetAmountText;
    public GameObject           m_Star1;
    public GameObject           m_Star2;
    public GameObject           m_Star3;
    public GameObject           m_StoryMoneyAdd;
    public GameObject           m_StoryDiamondAdd;
    public Text                 m_StoryMoneyAddText;
    public Text                 m_StoryDiamondAddText;
    public GameObject           m_VersusMoneyAdd;
    public GameObject           m_VersusDiamondAdd;
    public Text                 m_VersusMoneyAddText;
    public Text                 m_VersusDiamondAddText;
    public GameObject           m_BonusMoneyAdd;
    public GameObject           m_BonusDiamondAdd;
    public Text                 m_BonusMoneyAddText;
    public Text                 m_BonusDiamondAddText;
    public GameObject           m_StoryGrid;
    public GameObject           m_VersusGrid;
    public GameObject           m_BonusGrid;
    public UIRankUp             m_RankUp;

    [Space(10.0f)]
    public GameObject           m_AmountPrefab;
    public GameObject           m_NormalPrefab;
    [Space(10.0f)]
    public Sprite               m_MoneySprite;
    public Sprite               m_DiamondSprite;
    public Sprite               m_RoleIronSprite;
    public Sprite               m_RoleCopperSprite;
    public Sprite               m_RoleSilverSprite;
    public Sprite               m_RoleGoldSprite;

    public Sprite               m_Item0201Sprite;
    public Sprite               m_Item0202Sprite;
    public Sprite               m_Item0203Sprite;
    public Sprite               m_Item04Sprite;
    public Sprite               m_Item0501Sprite;
    public Sprite               m_Item0502Sprite;
    public Sprite               m_Item0503Sprite;
    public Sprite               m_Item09Sprite;

    //変数
    private UIBonusIcon         m_PassMoneyBonus;
    private UIBonusIcon         m_FailMoneyBonus;
    private GameObject          m_PassMoneyBonusObj;
    private GameObject          m_FailMoneyBonusObj;
    /// <summary>
    /// Reward icons for the current result, built by the reply callbacks, parented to the mode's
    /// grid and kept inactive so Update can switch them on one at a time.
    /// </summary>
    private List<GameObject>    m_BonusList = new List<GameObject>();
    private List<GameObject>    m_PassBonusList = new List<GameObject>();
    /// <summary>
    /// Target score of the story count-up, taken from the score process when the player wins.
    /// </summary>
    private int                 m_NowScore;
    /// <summary>
    /// Current step of the Update step machine; PlayResultBoardUI sets it to 1, and the modes
    /// finish at different values (10 for versus, -1 for Bonus2, 11 for story).
    /// </summary>
    private int                 m_ResultPlayStep;
    /// <summary>
    /// Index of the next icon in m_BonusList to reveal.
    /// </summary>
    private int                 m_ShowBonusCount;
    private bool                m_isResultPlaying;
    private bool                m_isPassStage;
    private bool                m_isPlayerWin;
    /// <summary>
    /// Set once the step machine reaches its end, or at once for a story loss; IsResultPlayEnd
    /// reports it, and while it is set Update listens for the escape click.
    /// </summary>
    private bool                m_isResultFinish;
    /// <summary>
    /// m_isWaitReceive and m_WaitReceiveTime form the server reply timeout: set to true and 5
    /// seconds when a request is sent, and cleared by each reply callback.
    /// </summary>
    private bool                m_isWaitReceive;
    /// <summary>
    /// Raised when the player declines to resend or dismisses a reply error; reported through
    /// IsQuitWaitReceive.
    /// </summary>
    private bool                m_isQuitWaitReceive;
    /// <summary>
    /// Set by ShowQuickVersusResult when the reply carries a rank up; versus step 7 opens the
    /// rank-up window when it is set.
    /// </summary>
    private bool                m_isRankUp;
    /// <summary>
    /// True between PressScrollRect and ReleaseScrollRect; IsLeaveResult returns false during that
    /// time.
    /// </summary>
    private bool                m_isRectDrap;
    private float               m_WaitReceiveTime;
    /// <summary>
    /// Countdown in seconds for the current step; each step subtracts Time.deltaTime, acts when the
    /// countdown reaches zero, then reloads it for the next step.
    /// </summary>
    private float               m_WaitAddScoreTime;
    /// <summary>
    /// Story count-up speed in points per second, m_NowScore divided by the 1.5 second initial
    /// wait; for example, 3000 points gives 2000 per second.
    /// </summary>
    private float               m_AddScoreInterval;
    /// <summary>
    /// Running score shown during the count-up, kept as a float so small per-frame increments add
    /// up.
    /// </summary>
    private float               m_Score;
    private int                 m_Money;
    /// <summary>
    /// m_TotalGold and m_TotalPoint hold the gold and battle experience snapshotted before the
    /// versus request; the reply then replaces them with its own values, and the gains are the
    /// difference between the two.
    /// </summary>
    private int                 m_TotalGold;
    private int                 m_AddGold;
    private int                 m_AddEmerald;
    private int                 m_PlayerRank;
    private int                 m_TotalPoint;
    private int                 m_AddPoint;

    //ストーリーボーナス情報
    private StageBonus          m_StoryBonus;
    private ScoreProcess        m_ScoreProc;
    private StageData           m_StageData;

    //------------------
    //モノビヘイビア
    //------------------
    //UnityEngine/Start().
    //return void.
    void Start()
    {
        // Caches the stage manager's stage data and score process; Update and PlayResultBoardUI
        // read m_StageData to tell Bonus2 stages from the other stages.
        m_StageData = MonoSingleton<StageManager>.Instance.m_StageData;
        m_ScoreProc = MonoSingleton<StageManager>.Instance.m_ScoreProcess;
        m_NowScore = 0;
        m_ResultPlayStep = 0;
        m_ShowBonusCount = 0;
        m_isResultPlaying = false;
        m_isPassStage = false;
        m_isPlayerWin = false;
        m_isResultFinish = false;
        m_WaitAddScoreTime = 0.0f;
        m_AddScoreInterval = 0.0f;
        m_Score = 0.0f;
        m_Money = 0;
    }

    //通信エラー確認で、はい押し!!
    //return void.
    private void CheckYesAction()
    {//エラーモード解除通信
        // Yes on the timeout prompt sends the whole result request again by rerunning
        // PlayResultBoardUI for the current mode, which also resets the step machine to step 1 and
        // restarts the 5 second timeout.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        PlayResultBoardUI(MonoSingleton<StageManager>.Instance.m_isVersus);
    }

    //通信エラー確認で、いいえ押し!!
    //return void.
    private void CheckNoAction()
    {//通信待ちをキャンセル・エラーメッセージで、リトライを促す.
        // No on the timeout prompt only closes the prompt and raises m_isQuitWaitReceive; no
        // request is resent.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        m_isQuitWaitReceive = true;
    }

    //通信エラーメッセージ確認で、OK押し!!
    //return void.
    private void CheckCloseAction()
    {//通信待ちをキャンセル・エラーメッセージで、リトライを促す.
        // Close action of the error message shown when a reply has a negative status code; it ends
        // waiting the same way as declining the resend.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        m_isQuitWaitReceive = true;
    }

    //UnityEngine/Update().
    //return void.
    void Update()
    {//ネットワーク処理の返答待ちがある場合の対応.
        // The reply timeout counts down only while a request is outstanding; at zero it stops
        // waiting and opens a Yes/No prompt, whose Yes resends through CheckYesAction and whose No
        // runs CheckNoAction.
        if (m_isWaitReceive)
        {
            m_WaitReceiveTime -= Time.deltaTime;
            if (m_WaitReceiveTime <= 0.0f)
            {//返答待ち時間オーバー.
                m_WaitReceiveTime = 0.0f;
                m_isWaitReceive = false;
                //ネットワーク返答待ち！エラーの暗幕を出す.
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-18"),
                                                                           false,
                                                                           CheckYesAction,
                                                                           CheckNoAction,
                                                                           null,
                                                                           null,
                                                                           true,
                                                                           "Yes",
                                                                           "No");
            }
        }
        //リザルト画面出力順制御.
        if (m_isResultPlaying)
        {//リザルト画面出力中.
            // Skip flag read by the timed steps; while it is true, steps that test it advance on
            // the next frame instead of waiting for their timer, and the icon steps reveal all
            // icons at once.
            bool  _isSkip = true;

            //バーサス.
            if (MonoSingleton<StageManager>.Instance.m_isVersus)
            {
                // Versus step 1 is the initial delay, 1.5 seconds as set by PlayResultBoardUI,
                // before the point gain is shown.
                if (m_ResultPlayStep == 1)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//後半の遅延.
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 2;
                    }
                }
                else if (m_ResultPlayStep == 2)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                    {//得点獲得経験値表示.
                        // Shows the gained battle experience computed in ShowQuickVersusResult;
                        // after ShowNearVersusResult this value is 0.
                        m_VersusGetPointText.text = m_AddPoint.ToString();
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 3;
                    }
                }
                else if (m_ResultPlayStep == 3)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                    {//ボーナス表示を判定. ボーナス有りならボーナス表示へ誘導.
                        // Branch order: with reward icons the sequence goes to the reveal in step
                        // 4; with no icons and no point gain it jumps to the rank-up wait in step
                        // 8; otherwise it goes to the point display in step 5.
                        if (m_BonusList.Count > 0)
                        {//ボーナスを表示する.
                            m_VersusAnimator.SetTrigger("Earn");
                            m_ResultPlayStep = 4;
                        }
                        else if (m_AddPoint <= 0)
                        {
                            m_ResultPlayStep = 8;
                        }
                        else
                        {
                            m_ResultPlayStep = 5;
                        }
                        m_WaitAddScoreTime = 1.0f;
                    }
                }
                else if (m_ResultPlayStep == 4)
                {
                    // Guard for an empty list: routes the same way as step 3 without indexing the
                    // list, and returns so nothing else in Update runs this frame.
                    if (m_BonusList.Count == 0)
                    {//ボーナスが無い.
                        m_WaitAddScoreTime = 1.0f;
                        if (m_AddPoint <= 0)
                        {
                            m_ResultPlayStep = 8;
                        }
                        else
                        {
                            m_ResultPlayStep = 5;
                        }
                        return;
                    }
                    m_WaitAddScoreTime -= Time.deltaTime;
                    // Reveals one icon each time the timer expires, 0.3 seconds apart; after the
                    // last one m_ShowBonusCount equals the list count and the machine moves to
                    // step 5.
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//300ms毎にアイコン表示.
                        m_BonusList[m_ShowBonusCount].SetActive(true);
                        m_ShowBonusCount++;
                        m_WaitAddScoreTime = 0.3f;
                        if (m_ShowBonusCount == m_BonusList.Count)
                        {//最後まで出した.
                            m_WaitAddScoreTime = 0.5f;
                            m_ResultPlayStep = 5;
                        }
                    }
                    // With the skip flag set, every icon is activated this frame, however many
                    // were already shown, and the sequence moves to step 5.
                    if (_isSkip == true)
                    {//スキップならすぐに全部表示して終了.
                        for (int _icons = 0; _icons < m_BonusList.Count; _icons++)
                        {
                            m_BonusList[_icons].SetActive(true);
                        }
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 5;
                    }
                }
                else if (m_ResultPlayStep == 5)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//スコア加算.
                        // The "+N" label and its ScoreAdd animation play only when points were
                        // gained.
                        if (m_AddPoint > 0)
                        {
                            m_VersusAddPointText.text = ("+" + m_AddPoint.ToString());
                            m_VersusAnimator.SetTrigger("ScoreAdd");
                        }
                        m_WaitAddScoreTime = 0.8f;
                        m_ResultPlayStep = 6;
                    }
                }
                else if (m_ResultPlayStep == 6)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//得点とランクの表示をON.
                        // When gold was gained, the "+gold" label appears with the NumAdd
                        // animation; the owned gold total itself is written later, in step 7.
                        if (m_AddGold > 0)
                        {//ゴールド.
                            m_VersusMoneyAdd.SetActive(true);
                            m_VersusMoneyAddText.text = "+" + m_AddGold.ToString();
                            m_VersusAnimator.SetTrigger("NumAdd");
                        }
                        if (m_AddPoint > 0)
                        {//得点.
                            m_VersusRankText.text = m_PlayerRank.ToString();
                            // Rank progress bar: finds the m_RankDataList row whose rank matches
                            // the new rank, then shows experience above that row's lower limit
                            // over the row's width. Example: lower 100, upper 199 and total 150
                            // give "50/100" and a slider value of 0.5. With several matching rows
                            // the last one wins, and with none the defaults 0 and 1 apply.
                            int _subMaxPoint = 1;
                            int _subMinPoint = 0;
                            for (int _count = 0; _count < MonoSingleton<DataCenter>.Instance.m_RankDataList.Count; _count++)
                            {
                                if (MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].rank == m_PlayerRank)
                                {
                                    int _maxPoint = MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].upper_limit;
                                    _subMinPoint = MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].lower_limit;
                                    _subMaxPoint = MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].upper_limit - MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].lower_limit + 1;
                                }
                            }
                            m_VersusPointText.text = (m_TotalPoint - _subMinPoint).ToString() + "/" + _subMaxPoint.ToString();
                            m_VersusPointSlider.value = (float)(m_TotalPoint - _subMinPoint) / (float)_subMaxPoint;
                        }
                        m_WaitAddScoreTime = 0.8f;
                        m_ResultPlayStep = 7;
                    }
                }
                else if (m_ResultPlayStep == 7)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                    {//所持金の加算.
                        if (m_AddGold > 0)
                        {
                            // Plays sound effect 137 and writes the reply's gold total; a rank up
                            // sends the sequence to the rank-up window in step 8 before it
                            // finishes.
                            MonoSingleton<AudioManager>.Instance.PlayBattleSE(137);
                            m_VersusMoneyText.text = m_TotalGold.ToString();
                        }
                        if (m_isRankUp)
                        {
                            m_RankUp.OpenWindow();
                            m_ResultPlayStep = 8;
                        }
                        else
                        {
                            m_WaitAddScoreTime = 1.0f;
                            m_ResultPlayStep = 9;
                        }
                    }
                }
                else if (m_ResultPlayStep == 8)
                {//ランクアップポップが終了を待つ.
                    // Step 8 waits on the rank-up window. It proceeds when the window reports it
                    // is closed, or when its rank display has finished and the mouse button goes
                    // down this frame, because && binds tighter than ||. m_isRankUp is cleared on
                    // every frame spent here.
                    m_isRankUp = false;
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_RankUp.IsCloseWindow() || m_RankUp.IsShowRankFinish() && Input.GetMouseButtonDown(0))
                    {
                        m_RankUp.CloseWindow();
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 9;
                    }
                }
                else if (m_ResultPlayStep == 9)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    // Final versus delay; ending here sets m_isResultFinish, so IsResultPlayEnd
                    // returns true and an escape click starts the next stage.
                    if (m_WaitAddScoreTime <= 0.0f)
                    {
                        m_WaitAddScoreTime = 1.0f;
                        m_ResultPlayStep = 10;
                        m_isResultPlaying = false;
                        m_isResultFinish = true;
                    }
                }
            }
            else if(m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            {//ボーナス2.
                // Bonus2 step 1 is the same initial delay as in the other modes.
                if (m_ResultPlayStep == 1)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//後半の遅延.
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 2;
                    }
                }
                else if (m_ResultPlayStep == 2)
                {
                    // Without reward icons, the reveal and currency steps are skipped and the
                    // sequence jumps to the final delay in step 6.
                    if (m_BonusList.Count == 0)
                    {//ボーナスが無い.
                        m_ResultPlayStep = 6;
                    }
                    else
                    {
                        m_WaitAddScoreTime -= Time.deltaTime;
                        if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                        {//ストーリーボーナスを画面に表示する.
                            // Plays the Earn animation and restarts the icon index at 0 before the
                            // reveal in step 3.
                            m_BonusAnimator.SetTrigger("Earn");
                            m_ShowBonusCount = 0;
                            m_WaitAddScoreTime = 1.0f;
                            m_ResultPlayStep = 3;
                        }
                    }
                }
                else if (m_ResultPlayStep == 3)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//300ms毎にアイコン表示.
                        // Same one-icon-per-0.3-second reveal as the versus branch, ending in step
                        // 4.
                        int _bonusAmount = m_BonusList.Count;
                        m_BonusList[m_ShowBonusCount].SetActive(true);
                        m_ShowBonusCount++;
                        m_WaitAddScoreTime = 0.3f;
                        if (m_ShowBonusCount == _bonusAmount)
                        {//最後まで出した.
                            m_WaitAddScoreTime = 0.5f;
                            m_ResultPlayStep = 4;
                        }
                    }
                    if (_isSkip == true)
                    {//スキップならすぐに全部表示して終了.
                        for (int _icotmp = m_BonusList.Count, _cotCnt = 0; _cotCnt < _icotmp; _cotCnt++)
                        {
                            m_BonusList[_cotCnt].SetActive(true);
                        }
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 4;
                    }
                }
                else if (m_ResultPlayStep == 4)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//所持金の表示をON.
                        // Shows "+gold" and "+gems" labels only for currencies actually gained;
                        // when neither was gained the timer is not reloaded, so step 5 acts on the
                        // next frame.
                        if (m_AddGold > 0 || m_AddEmerald > 0)
                        {
                            if (m_AddGold > 0)
                            {//ゴールド変動.
                                m_BonusMoneyAdd.SetActive(true);
                                m_BonusMoneyAddText.text = "+" + m_AddGold.ToString();
                            }
                            if (m_AddEmerald > 0)
                            {//ジェム変動.
                                m_BonusDiamondAdd.SetActive(true);
                                m_BonusDiamondAddText.text = "+" + m_AddEmerald.ToString();
                            }
                            m_BonusAnimator.SetTrigger("NumAdd");
                            m_WaitAddScoreTime = 0.8f;
                        }
                        m_ResultPlayStep = 5;
                    }
                }
                else if (m_ResultPlayStep == 5)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                    {//所持金のカウントアップ.
                        if (m_AddGold > 0 || m_AddEmerald > 0)
                        {
                            MonoSingleton<AudioManager>.Instance.PlayBattleSE(137);
                            // Totals are read from the player's cached remote data rather than
                            // added up from the gains; the gem total is account gems plus official
                            // gems.
                            m_BonusMoneyText.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
                            int _allEmds = MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald +
                                           MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald;
                            m_BonusDiamondText.text = _allEmds.ToString();
                            m_WaitAddScoreTime = 1.0f;
                        }
                        m_ResultPlayStep = 6;
                    }
                }
                else if (m_ResultPlayStep == 6)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {
                        m_WaitAddScoreTime = 1.0f;
                        // Bonus2 ends at step -1, which no step branch matches; m_isResultPlaying
                        // is also cleared, so the machine stops.
                        m_ResultPlayStep = -1;
                        m_isResultPlaying = false;
                        m_isResultFinish = true;
                    }
                }

            }
            else
            {
                // Story step 1 is the initial delay before the score count-up.
                if (m_ResultPlayStep == 1)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//後半の遅延.
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 2;
                    }
                }
                else if (m_ResultPlayStep == 2)
                {
                    float _tm = Time.deltaTime;
                    m_WaitAddScoreTime -= _tm;
                    // Count-up: the running score rises by m_AddScoreInterval per second, is
                    // capped at m_NowScore and is shown truncated to an integer; when the timer
                    // runs out it snaps to m_NowScore.
                    m_Score += (m_AddScoreInterval * _tm);
                    if (m_Score > m_NowScore)
                    {
                        m_Score = m_NowScore;
                    }

                    m_StoryScoreText.text = ((int)m_Score).ToString();
                    if (m_WaitAddScoreTime <= 0.0f)
                    {
                        m_Score = m_NowScore;
                        m_StoryScoreText.text = ((int)m_Score).ToString();
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 3;
                    }
                    // Skip jumps straight to the final score from the score process and to the
                    // star step 5, passing over the HP and AP bonus steps.
                    if (_isSkip == true)
                    {//スキップ.
                        m_Score = m_ScoreProc.GetFinalScore();
                        m_StoryScoreText.text = ((int)m_Score).ToString();
                        m_WaitAddScoreTime = 0.2f;
                        m_ResultPlayStep = 5;
                    }
                }
                else if (m_ResultPlayStep == 3)
                {//HPボーナスを加算.
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {
                        // Adds the HP bonus from the score process on top of the counted score.
                        m_Score += m_ScoreProc.GetAddHPScore();
                        m_StoryScoreText.text = ((int)m_Score).ToString();
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 4;
                    }
                    if (_isSkip == true)
                    {//スキップ.
                        m_Score = m_ScoreProc.GetFinalScore();
                        m_StoryScoreText.text = ((int)m_Score).ToString();
                        m_WaitAddScoreTime = 0.2f;
                        m_ResultPlayStep = 5;
                    }
                }
                else if (m_ResultPlayStep == 4)
                {//AP（Remain Turn).
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {
                        // Adds the AP (remaining turn) bonus, so after both steps the shown score
                        // is m_NowScore plus the HP and AP bonuses.
                        m_Score += m_ScoreProc.GetAddAPScore();
                        m_StoryScoreText.text = ((int)m_Score).ToString();
                        m_WaitAddScoreTime = 0.2f;
                        m_ResultPlayStep = 5;
                    }
                }
                else if (m_ResultPlayStep == 5)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                    {//クリア得点表示.
                        // Plays the star animation; which stars are active was already set by
                        // ShowSinglePassResult from the reply.
                        m_StoryAnimator.SetTrigger("Star");
                        m_WaitAddScoreTime = 1.5f;
                        m_ResultPlayStep = 6;
                    }
                }
                else if (m_ResultPlayStep == 6)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                    {//ボーナス表示を判定. ボーナス有りならボーナス表示へ誘導.
                        // Without icons the sequence goes directly to the final delay in step 10;
                        // otherwise the Earn animation plays and the reveal starts in step 7.
                        if (m_BonusList.Count == 0)
                        {
                            m_WaitAddScoreTime = 0.3f;
                            m_ResultPlayStep = 10;
                        }
                        else
                        {
                            m_StoryAnimator.SetTrigger("Earn");
                            m_WaitAddScoreTime = 1.0f;
                            m_ResultPlayStep = 7;
                        }
                    }
                }
                else if (m_ResultPlayStep == 7)
                {
                    // Same empty-list guard and timed reveal as the other modes, ending in step 8.
                    if (m_BonusList.Count == 0)
                    {
                        m_WaitAddScoreTime = 0.3f;
                        m_ResultPlayStep = 10;
                        return;
                    }
                    else
                    {
                        m_WaitAddScoreTime -= Time.deltaTime;
                        if (m_WaitAddScoreTime <= 0.0f)
                        {//300ms毎にアイコン表示.
                            int _bonusAmount = m_BonusList.Count;
                            m_BonusList[m_ShowBonusCount].SetActive(true);
                            m_ShowBonusCount++;
                            m_WaitAddScoreTime = 0.3f;
                            if (m_ShowBonusCount == _bonusAmount)
                            {//最後まで出した.
                                m_WaitAddScoreTime = 0.5f;
                                m_ResultPlayStep = 8;
                            }
                        }
                    }
                    if (_isSkip == true)
                    {//スキップならすぐに全部表示して終了.
                        for (int _icons = 0; _icons < m_BonusList.Count; _icons++)
                        {
                            m_BonusList[_icons].SetActive(true);
                        }
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 8;
                    }
                }
                else if (m_ResultPlayStep == 8)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {//所持金の加算.
                        // Story currency labels work as in the Bonus2 branch; with no gold or gems
                        // gained, the total update in step 9 is skipped and the sequence goes to
                        // the final delay.
                        if (m_AddGold > 0 || m_AddEmerald > 0)
                        {
                            if (m_AddGold > 0)
                            {
                                m_StoryMoneyAdd.SetActive(true);
                                m_StoryMoneyAddText.text = "+" + m_AddGold.ToString();
                            }
                            if (m_AddEmerald > 0)
                            {
                                m_StoryDiamondAdd.SetActive(true);
                                m_StoryDiamondAddText.text = "+" + m_AddEmerald.ToString();
                            }
                            m_StoryAnimator.SetTrigger("NumAdd");
                            m_WaitAddScoreTime = 0.8f;
                            m_ResultPlayStep = 9;
                        }
                        else
                        {
                            m_WaitAddScoreTime = 1.0f;
                            m_ResultPlayStep = 10;
                        }
                    }
                }
                else if (m_ResultPlayStep == 9)
                {
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f)
                    {
                        // Plays sound effect 137 and updates the totals from the player's cached
                        // remote data, with gems counted as account plus official gems.
                        MonoSingleton<AudioManager>.Instance.PlayBattleSE(137);
                        int _allEmds = MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald +
                                       MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald;
                        m_StoryDiamondText.text = _allEmds.ToString();
                        m_StoryMoneyText.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
                        m_WaitAddScoreTime = 1.0f;
                        m_ResultPlayStep = 10;
                    }
                }
                else if (m_ResultPlayStep == 10)
                {
                    // Final story delay; the machine stops at step 11 and marks the result
                    // finished.
                    m_WaitAddScoreTime -= Time.deltaTime;
                    if (m_WaitAddScoreTime <= 0.0f || _isSkip == true)
                    {
                        m_WaitAddScoreTime = 0.5f;
                        m_ResultPlayStep = 11;
                        m_isResultPlaying = false;
                        m_isResultFinish = true;
                    }
                }

            }//リザルト画面出力順制御.
        }
        else if (m_isResultFinish && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            // Once the result is finished, an escape click reported by the loading UI acts like
            // the next-stage button.
            NextStageClick();
        }
    }

    /// <summary>
    /// return void.
    /// </summary>
    private void ShowBonusResult (Packet.ClearBonusStageRes _Result)
    {//ボーナス結果受け取り.
        // Bonus stage reply: stops the timeout and closes any open prompt; a negative status shows
        // an error whose close action ends waiting.
        m_isWaitReceive = false;
        m_WaitReceiveTime = 0.0f;
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        if (_Result.status_code < 0)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"),
                                                                  false,
                                                                  CheckCloseAction,
                                                                  null);
        }
        else
        {
            // On success it requests a player property sync, then builds the reward icons and
            // gained totals from rewards_list.
            MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(null, 0, null);
            GameObject _money = null;
            m_AddGold = 0;
            m_AddEmerald = 0;
            //必ず受け取る・そうしないと表示が変
            MonoSingleton<Player>.Instance.m_BonusStageID = -1;
            // Reward types: 1 is an item, where code 0 is an empty slot; 2 with code 600000 is
            // gold; 16 with code 700000 is gems. Any other type or code adds nothing.
            for (int _count = 0; _count < _Result.rewards_list.Count; _count++)
            {//獲得したアイテムの処遇判定.
                int _type = _Result.rewards_list[_count].reward_type;
                int _code = _Result.rewards_list[_count].reward_code;
                int _amount = _Result.rewards_list[_count].reward_amount;
                if (_type == 1)
                {//種別が“アイテム”
                    if (_code != 0)
                    {//“対象コード”0は、空き.
                        GameObject _noIconObj = GameObject.Instantiate<GameObject>(m_NormalPrefab);
                        // The item sprite is chosen by the second and third digits of the code;
                        // for example, 402001 gives "02". Within the "02" and "05" groups only the
                        // three listed codes get a sprite, and any other code keeps the prefab's
                        // own sprite.
                        if (_code.ToString().Substring(1, 2) == "02")
                        {
                            if (_code == 402001)
                            {
                                _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0201Sprite;
                            }
                            else if (_code == 402002)
                            {
                                _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0202Sprite;
                            }
                            else if (_code == 402003)
                            {
                                _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0203Sprite;
                            }
                        }
                        else if (_code.ToString().Substring(1, 2) == "04")
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item04Sprite;
                        }
                        else if (_code.ToString().Substring(1, 2) == "05")
                        {
                            if (_code == 405001)
                            {
                                _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0501Sprite;
                            }
                            else if (_code == 405002)
                            {
                                _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0502Sprite;
                            }
                            else if (_code == 405003)
                            {
                                _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0503Sprite;
                            }
                        }
                        else if (_code.ToString().Substring(1, 2) == "09")
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item09Sprite;
                        }
                        m_BonusList.Add(_noIconObj);
                    }
                }
                else if (_type == 2)
                {//種別が“通貨”
                    if (_code == 600000)
                    {//“対象コード”が600000は、ゴールド.
                        m_AddGold += _amount;
                        // All gold rewards share one icon: the first one creates it with its own
                        // amount, and later ones rewrite its text with the running total; for
                        // example, 100 then 50 shows "x100" and then "x150".
                        if (_money == null)
                        {//最初のゴールドは、アイコン＋金額でボーナス表示.
                            _money = GameObject.Instantiate<GameObject>(m_AmountPrefab);
                            _money.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_MoneySprite;
                            _money.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + _amount.ToString();
                            m_BonusList.Add(_money);
                        }
                        else
                        {//次のゴールドは金額加算.
                            _money.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + m_AddGold.ToString();
                        }
                    }
                }
                else if (_type == 16)
                {
                    if (_code == 700000)
                    {
                        // Each gem reward gets its own icon, and its amount is added to
                        // m_AddEmerald.
                        GameObject _diamond = GameObject.Instantiate<GameObject>(m_AmountPrefab);
                        _diamond.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_DiamondSprite;
                        _diamond.GetComponent<UIBonusIcon>().m_AmountText.text = ("x" + _amount.ToString());
                        m_BonusList.Add(_diamond);
                        m_AddEmerald += _amount;
                    }
                }
            }//獲得したアイテムの処遇判定.
            for (int _count = 0; _count < m_BonusList.Count; _count++)
            {
                // Icons are moved into the bonus grid, their local scale is reset to 1 after
                // reparenting, and each one is hidden so Update can reveal it.
                m_BonusList[_count].transform.SetParent(m_BonusGrid.transform);
                m_BonusList[_count].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                m_BonusList[_count].SetActive(false);
            }
            // The heading shows the number of icons now in the list.
            m_BonusGetAmountText.text = "Bonus x " + m_BonusList.Count.ToString();
            //ボーナスUI表示.
            m_BonusAnimator.SetTrigger("In_Bonus");
            MonoSingleton<AudioManager>.Instance.PlayBattleSE(136);
            // Starts the step machine, which PlayResultBoardUI already set to step 1.
            m_isResultPlaying = true;
        }
    }

    /// <summary>
    /// return void.
    /// </summary>
    private void ShowSinglePassResult (Packet.ReplySingleStageRewardClearance result)
    {//ステージプレイ結果受け取り.
        // Story win reply: closes the prompt, asks the data center to sync map data and stops the
        // timeout.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        MonoSingleton<DataCenter>.Instance.SyncPlayerMapData(0);
        m_isWaitReceive = false;
        m_WaitReceiveTime = 0.0f; //※万が一.
        // Star count from the reply: 1, 2 or 3 activates that many stars, and any other value
        // leaves all three hidden.
        int _star = result.start_number;
        m_Star1.SetActive(false);
        m_Star2.SetActive(false);
        m_Star3.SetActive(false);
        if (_star == 1)
        {
            m_Star1.SetActive(true);
        }
        if (_star == 2)
        {
            m_Star1.SetActive(true);
            m_Star2.SetActive(true);
        }
        else if (_star == 3)
        {
            m_Star1.SetActive(true);
            m_Star2.SetActive(true);
            m_Star3.SetActive(true);
        }
        //ボーナス.
        m_AddGold = 0;
        m_AddEmerald = 0;
        // The gained totals and the icon list are reset before being rebuilt from stage_reward.
        m_BonusList.Clear();
        for (int _count = 0; _count < result.stage_reward.Count; _count++)
        {
            int _type = result.stage_reward[_count].reward_type;
            int _code = result.stage_reward[_count].reward_code;
            int _amount = result.stage_reward[_count].reward_amount;
            if (_type == 1)
            {//アイテム.
                if (_code != 0)
                {
                    GameObject _noIconObj = GameObject.Instantiate<GameObject>(m_NormalPrefab);
                    // Here the item group is found with Contains, which matches the digits
                    // anywhere in the code, so the groups are tested in the order shown and the
                    // first match decides the branch.
                    if (_code.ToString().Contains("02"))
                    {
                        if (_code == 402001)
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0201Sprite;
                        }
                        else if (_code == 402002)
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0202Sprite;
                        }
                        else if (_code == 402003)
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0203Sprite;
                        }
                    }
                    else if (_code.ToString().Contains("04"))
                    {
                        _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item04Sprite;
                    }
                    else if (_code.ToString().Contains("05"))
                    {
                        if (_code == 405001)
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0501Sprite;
                        }
                        else if (_code == 405002)
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0502Sprite;
                        }
                        else if (_code == 405003)
                        {
                            _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item0503Sprite;
                        }
                    }
                    else if (_code.ToString().Contains("09"))
                    {
                        _noIconObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item09Sprite;
                    }
                    m_BonusList.Add(_noIconObj);
                }
            }
            else if (_type == 2)
            {//通貨(ゴールド).
                if (_code == 600000)
                {
                    // Unlike the bonus stage reply, every gold reward here gets its own icon.
                    GameObject _money = GameObject.Instantiate<GameObject>(m_AmountPrefab);
                    _money.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_MoneySprite;
                    _money.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + _amount.ToString();
                    m_BonusList.Add(_money);
                    m_AddGold += _amount;
                }
            }
            else if (_type == 4)
            {//キャラクターの獲得は分かりにくいのでアイコンを別に表示.
                // Character rewards: rarity is looked up with the key "M" plus the code, so 123
                // gives "M123"; levels 1 and 2 use the iron sprite, 3 copper, 4 silver, and any
                // other level gold.
                if (_code != 0)
                {
                    GameObject _roleObj = GameObject.Instantiate<GameObject>(m_NormalPrefab);
                    CharacterLevel _charaRaritty = (CharacterLevel)MonoSingleton<DataCenter>.Instance.GetCharacterParam("M"
                                                                                                        + _code.ToString()).m_Rarity;
                    if (_charaRaritty == CharacterLevel.Level_1 || _charaRaritty == CharacterLevel.Level_2)
                    {
                        _roleObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleIronSprite;
                    }
                    else if (_charaRaritty == CharacterLevel.Level_3)
                    {
                        _roleObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleCopperSprite;
                    }
                    else if (_charaRaritty == CharacterLevel.Level_4)
                    {
                        _roleObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleSilverSprite;
                    }
                    else
                    {
                        _roleObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleGoldSprite;
                    }
                    m_BonusList.Add(_roleObj);
                }
            }
            else if
            (_type == 16)
            {//通貨(ジェム).
                if (_code == 700000)
                {
                    GameObject _diamond = GameObject.Instantiate<GameObject>(m_AmountPrefab);
                    _diamond.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_DiamondSprite;
                    _diamond.GetComponent<UIBonusIcon>().m_AmountText.text = ("x" + _amount.ToString());
                    m_BonusList.Add(_diamond);
                    m_AddEmerald += _amount;
                }
            }
        }
        for (int _count = 0; _count < m_BonusList.Count; _count++)
        {
            // Icons are placed in the story grid at local scale 1 and hidden, as for the bonus
            // grid.
            m_BonusList[_count].transform.SetParent(m_StoryGrid.transform);
            m_BonusList[_count].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_BonusList[_count].SetActive(false);
        }
        //ボーナスUI表示.
        m_StoryAnimator.SetTrigger("In_Victory");
        MonoSingleton<AudioManager>.Instance.PlayBattleSE(136);
        m_isResultPlaying = true;
    }
    
    /// <summary>
    /// return void.
    /// </summary>
    private void ShowSingleFailResult (Packet.ReplySingleStageRewardClearance result)
    {//ステージプレイ結果受け取り.
        // Story loss reply: no rewards are built and the step machine is not started; the failure
        // intro plays and the result is marked finished at once.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        MonoSingleton<DataCenter>.Instance.SyncPlayerMapData(0);

        m_StoryAnimator.SetTrigger("In_Failure");
        m_isResultFinish = true;
        m_isWaitReceive = false;
        m_WaitReceiveTime = 0.0f; //※万が一.
}

/// <summary>
/// return void.
/// </summary>
private void ShowNearVersusResult (Packet.UseItemRes result = null)
    {
    // Versus result without server data: clears the gains and the icon list and plays the win or
    // loss intro, so Update takes the no-icon, no-point route from step 3 to step 8.
    MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
    m_AddGold = 0;
    m_AddPoint = 0;
    m_BonusList.Clear();
    if (m_isPlayerWin)
    {//バトル勝ち.
        m_VersusAnimator.SetTrigger("In_Victory");
        MonoSingleton<AudioManager>.Instance.PlayBattleSE(136);
    }
    else
    {//バトル負け!!
        m_VersusAnimator.SetTrigger("In_Failure");
    }
    m_isResultPlaying = true;
    m_isWaitReceive = false;
    m_WaitReceiveTime = 0.0f; //※万が一.
}

/// <summary>
/// バトル結果受け取り.
/// return void.
/// </summary>
private void ShowQuickVersusResult (Packet.UpdateUserWorldScoreRes result)
{
    // Versus reply: stops the timeout; on a negative status it shows the error and returns without
    // starting the panel.
    m_isWaitReceive = false;
    m_WaitReceiveTime = 0.0f;
    MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
    if (result.status_code < 0)
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"),
                                                              false,
                                                              CheckCloseAction,
                                                              null);
        return;
    }
    MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(null, 0, null);
    //獲得ゴールドと経験値の差分.
    m_AddGold = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold - m_TotalGold;
    if (m_AddGold < 0)
    {
        m_AddGold = 0;
    }
    m_AddPoint = result.attribute_data.battle_experience - m_TotalPoint;
    if (m_AddPoint < 0)
    {
        m_AddPoint = 0;
    }
    // Only the first rank-up message is read, and only a positive type counts as a rank up; it
    // then sends a LevelUp analytics event with the new rank and prepares the rank-up window
    // message.
    if (result.rank_up_message.Count > 0)
    {//ランクアップ.
        m_RankUp.m_RankData = result.rank_up_message[0];
        if (m_RankUp.m_RankData.type > 0)
        {
            MonoSingleton<AnalyticsService>.Instance.SendEvent(
                Assets.OO.Scripts.Analytics.Models.Enumerations.Event.LevelUp, new object[]
                {
                    result.attribute_data.battle_rank
                });
            m_isRankUp = true;
            m_RankUp.SetRankUpMessage();
        }
    }
    // The snapshot is replaced by the reply's values, which versus steps 6 and 7 display.
    m_TotalPoint = result.attribute_data.battle_experience;
    m_TotalGold = result.attribute_data.account_gold;
    m_PlayerRank = result.attribute_data.battle_rank;
    m_BonusList.Clear();
    // A gold gain gets a single hidden icon in the versus grid; point gains get no icon.
    if (m_AddGold > 0)
    {//ゴールドのボーナス表示.
        GameObject _money = GameObject.Instantiate<GameObject>(m_AmountPrefab);
        _money.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_MoneySprite;
        _money.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + m_AddGold.ToString();
        _money.transform.SetParent(m_VersusGrid.transform);
        _money.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _money.SetActive(false);
        m_BonusList.Add(_money);
    }
    if (m_isPlayerWin)
    {//バトル勝ち.
        m_VersusAnimator.SetTrigger("In_Victory");
        MonoSingleton<AudioManager>.Instance.PlayBattleSE(136);
    }
    else
    {//バトル負け!!
        m_VersusAnimator.SetTrigger("In_Failure");
    }
    //ボーナスステージ開放情報.
    MonoSingleton<Player>.Instance.m_isOpenBonusStage = result.bonus_stage_opening_info.isOpenBonusStage;
    MonoSingleton<Player>.Instance.m_VersusWinTimes = result.bonus_stage_opening_info.player_win_times;
    MonoSingleton<Player>.Instance.m_BonusWinBaseTimes = result.bonus_stage_opening_info.required_win_times;
    m_isResultPlaying = true;
}

/// <summary>
/// パネルを出力.
/// </summary>
public void PlayResultBoardUI (bool isVersus)
{
    // Current totals are read before the request so the panel first shows the values from before
    // the result; gems are account plus official gems.
    int _gold = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold;
    int _emerald = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald +
                    MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald);
    int _exp = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_experience;
    int _rank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
    // Every mode starts at step 1 with a 1.5 second first delay.
    m_WaitAddScoreTime = 1.5f;
    m_ResultPlayStep = 1;
    m_isResultFinish = false;
    if (isVersus)
    {
        // Versus snapshot that ShowQuickVersusResult later subtracts to get the gains.
        m_TotalGold = _gold;
        m_TotalPoint = _exp;
        m_PlayerRank = _rank;
        m_AddPoint = 0;
        int _subMaxPoint = 1;
        int _subMinPoint = 0;
        // Same rank-row lookup as versus step 6, here applied to the experience from before the
        // result.
        for (int _count = 0; _count < MonoSingleton<DataCenter>.Instance.m_RankDataList.Count; _count++)
        {
            if (MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].rank == _rank)
            {
                int _maxPoint = MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].upper_limit;
                _subMinPoint = MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].lower_limit;
                _subMaxPoint = MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].upper_limit - MonoSingleton<DataCenter>.Instance.m_RankDataList[_count].lower_limit + 1;
            }
        }

        m_VersusMoneyText.text = _gold.ToString();
        m_VersusDiamondText.text = _emerald.ToString();
        m_VersusRankText.text = _rank.ToString();
        m_VersusPointText.text = (_exp - _subMinPoint).ToString() + "/" + _subMaxPoint.ToString();
        m_VersusPointSlider.value = (float)(_exp - _subMinPoint) / (float)_subMaxPoint;

        //バトル結果要求パケット.
        m_isWaitReceive = true;
        m_WaitReceiveTime = 5.0f;
        // battle_status is 2 for a win and 0 otherwise, taken from SetWinner, which therefore has
        // to be called first.
        int _battle_status = 0;
        if (m_isPlayerWin)
        {
            _battle_status = 2;
        }
        Packet.UpdateUserWorldScore _replyReward = new Packet.UpdateUserWorldScore();
        _replyReward.use_item_data.Clear();
        _replyReward.score = 0;     //バトルスタジアムでは正しくはこれを使わない.
        _replyReward.battle_status = _battle_status;
        // The item matching the team's dice code is sent as used with amount 1; the entry is a new
        // field-by-field copy, so the amount set here does not touch the player's own item record.
        Packet.UserItem _targetItemData = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.dice_code);
        if (_targetItemData != null)
        {
            Packet.UserItem _useItemData1 = new Packet.UserItem();
            _useItemData1.account_sid = _targetItemData.account_sid;
            _useItemData1.create_date = _targetItemData.create_date;
            _useItemData1.expire_date = _targetItemData.expire_date;
            _useItemData1.item_code = _targetItemData.item_code;
            _useItemData1.item_status = _targetItemData.item_status;
            _useItemData1.item_type = _targetItemData.item_type;
            _useItemData1.ComposeKey = _targetItemData.ComposeKey;
            _useItemData1.take_status = _targetItemData.take_status;
            _useItemData1.item_amount = 1;
            _replyReward.use_item_data.Add(_useItemData1);
        }
        // When IsDisconnectUseItem reports a positive count, the entry for the team's item_code is
        // added as well, with that count as its amount.
        if (MonoSingleton<StageManager>.Instance.m_StageData.IsDisconnectUseItem().Item1 > 0)
        {//強制結果でスキルを使っていた場合、行動回数巻き戻し分を戻す.
            Packet.UserItem _targetItemData2 = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code);
            if (_targetItemData2 != null)
            {
                Packet.UserItem _useItemData2 = new Packet.UserItem();
                _useItemData2.account_sid = _targetItemData2.account_sid;
                _useItemData2.create_date = _targetItemData2.create_date;
                _useItemData2.expire_date = _targetItemData2.expire_date;
                _useItemData2.item_code = _targetItemData2.item_code;
                _useItemData2.item_status = _targetItemData2.item_status;
                _useItemData2.item_type = _targetItemData2.item_type;
                _useItemData2.ComposeKey = _targetItemData2.ComposeKey;
                _useItemData2.take_status = _targetItemData2.take_status;
                _useItemData2.item_amount = MonoSingleton<StageManager>.Instance.m_StageData.IsDisconnectUseItem().Item1;
                _replyReward.use_item_data.Add(_useItemData2);
            }
        }
        // The reply is handled by ShowQuickVersusResult.
        MonoSingleton<SocketNetManager>.Instance.RequestUpdatePlayerQuickGameScore(_replyReward,
                                                                                   ShowQuickVersusResult);
    }
    else
    {//ストーリー・ボーナス.
        if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
        {
            m_BonusAnimator.SetTrigger("In_Bonus");
            m_Money = 0;
            int _bonusCount = 0;
            int _useItemBonus = -1;
            int _useItemIndex = 0;
            string _useItemArray = "";
            Debug.Log("GameSetting.BONUS_STAGE_COUNT " + GameSetting.BONUS_STAGE_COUNT);
            // Marks every collected slot for display; among item-type slots only the first stays
            // marked and later ones get needShow false. _bonusCount counts item-type slots only,
            // and the heading is rewritten on each pass, so it ends with the final count.
            for (int i = 0; i < GameSetting.BONUS_STAGE_COUNT; i++)
            {
                if (m_StageData.m_GetBonusInfo[i].isGet == true)
                {
                    m_StageData.m_GetBonusInfo[i].needShow = true;
                    if (m_StageData.m_GetBonusInfo[i].type == BonusType.Item)
                    {
                        if (_useItemBonus == -1)
                        {
                            _useItemBonus = i;
                        }
                        else
                        {
                            m_StageData.m_GetBonusInfo[i].needShow = false;
                        }
                        _useItemIndex++;
                        _bonusCount++;
                        Debug.Log("m_BonusList: " + m_BonusList.Count);
                    }
                }
                m_BonusGetAmountText.text = "Bonus x " + _bonusCount.ToString();
            }
            // Walks backward so that removing an entry does not shift the indices of entries still
            // to be checked; an entry is removed only when the list is long enough to have index
            // i.
            for (int i = GameSetting.BONUS_STAGE_COUNT - 1; i >= 0; i--)
            {
                if (m_StageData.m_GetBonusInfo[i].needShow == false)
                {
                    if (m_BonusList.Count > i)
                    {
                        m_BonusList.Remove(m_BonusList[i]);
                    }
                }
            }
            for (int i = 0; i < m_StageData.m_GetBonusInfo.Length; i++)
            {
                if (m_StageData.m_GetBonusInfo[i].isGet == true)
                {
                    if (m_StageData.m_GetBonusInfo[i].content.Contains("D") ||
                        m_StageData.m_GetBonusInfo[i].content.Contains("I"))
                    {
                        _useItemArray += (m_StageData.m_GetBonusInfo[i].content + ",");
                    }
                }
            }

            // The step machine stays stopped until ShowBonusResult starts it.
            m_isResultPlaying = false;
            m_BonusMoneyText.text = _gold.ToString();
            m_BonusDiamondText.text = _emerald.ToString();
            m_BonusRankText.text = _rank.ToString();
            // The bonus and story panels show experience modulo 100 as a bar out of 100; for
            // example, 1234 shows "34/100" and a slider value of 0.34.
            m_BonusPointText.text = (_exp % 100).ToString() + "/100";
            m_BonusPointSlider.value = (_exp % 100) / 100f;
            m_isWaitReceive = true;
            m_WaitReceiveTime = 5.0f;

            List<Packet.UserReward> rewards = new List<Packet.UserReward>();
            rewards.Clear();

            // Each collected slot becomes one reward of amount 1, with its content converted to a
            // numeric code and its bonus type to a reward type.
            for (int i = 0; i < GameSetting.BONUS_STAGE_COUNT; i++)
            {
                if (m_StageData.m_GetBonusInfo[i].isGet == true)
                {
                    CBonusStageInfo temp = m_StageData.m_GetBonusInfo[i];
                    Debug.Log("Info: " + temp.content + " " + temp.id + " " + temp.type);
                    Packet.UserReward reward = new Packet.UserReward();
                    reward.reward_amount = 1;
                    reward.reward_code = IDConverter.GetNumericID(temp.content);
                    reward.reward_type = (int)Assets.OO.Scripts.Common.Utilities.Extensions.ToRewardType(temp.type);
                    rewards.Add(reward);
                }
            }

            // Resets the local bonus accumulation and sends the bonus stage id with the rewards;
            // the reply is handled by ShowBonusResult.
            MonoSingleton<Player>.Instance.m_LocalData.bonusAccumulation = 0;
            MonoSingleton<SocketNetManager>.Instance.ClearBonusStage(
                MonoSingleton<Player>.Instance.m_BonusStageID, rewards, ShowBonusResult);
        }
        else
        {
            m_StoryMoneyText.text = _gold.ToString();
            m_StoryDiamondText.text = _emerald.ToString();
            m_StoryRankText.text = _rank.ToString();
            m_StoryPointText.text = (_exp % 100).ToString() + "/100";
            m_StoryPointSlider.value = (_exp % 100) / 100f;

            //ステージ結果送信パケット.
            m_isWaitReceive = true;
            m_WaitReceiveTime = 5.0f;
            // The story request carries the numeric id of the stage being played.
            Packet.AskSingleStageRewardClearance _reward = new Packet.AskSingleStageRewardClearance();
            _reward.stage_id = IDConverter.GetNumericID(MonoSingleton<Player>.Instance.m_CurrentPlayingStage);
            _reward.use_item_data.Clear();
            // Bonus1 stages send no dice entry.
            if (m_StageData.GetStagePlayKind() != StagePlayKind.Bonus1)
            {//ボーナス1はステージ行動数を使わない.
                Packet.UserItem _targetItemData1 = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.dice_code);
                if (_targetItemData1 != null)
                {//ステージで使ったダイスを渡す.
                    Packet.UserItem _useItemData1 = new Packet.UserItem();
                    _useItemData1.account_sid = _targetItemData1.account_sid;
                    _useItemData1.create_date = _targetItemData1.create_date;
                    _useItemData1.expire_date = _targetItemData1.expire_date;
                    _useItemData1.item_code = _targetItemData1.item_code;
                    _useItemData1.item_status = _targetItemData1.item_status;
                    _useItemData1.item_type = _targetItemData1.item_type;
                    _useItemData1.ComposeKey = _targetItemData1.ComposeKey;
                    _useItemData1.take_status = _targetItemData1.take_status;
                    _useItemData1.item_amount = 1;
                    _reward.use_item_data.Add(_useItemData1);
                }
            }
            if (m_isPlayerWin == true)
            {//報酬ボーナススコアを保存.
                // On a win, the count-up target and speed are set here while m_WaitAddScoreTime is
                // still 1.5; the score sent to the server comes from GetFinalScore, the same value
                // Update shows when skipping.
                m_NowScore = m_ScoreProc.GetNowScore();
                m_AddScoreInterval = m_NowScore / m_WaitAddScoreTime;
                int _nowScore = m_ScoreProc.GetFinalScore();
                _reward.stage_score = _nowScore;
                if (MonoSingleton<StageManager>.Instance.m_StageData.IsDisconnectUseItem().Item1 > 0)
                {//強制結果でスキルを使っていた場合、行動回数巻き戻し分を戻す.
                    Packet.UserItem _targetItemData2 = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code);
                    if (_targetItemData2 != null)
                    {
                        Packet.UserItem _useItemData2 = new Packet.UserItem();
                        _useItemData2.account_sid = _targetItemData2.account_sid;
                        _useItemData2.create_date = _targetItemData2.create_date;
                        _useItemData2.expire_date = _targetItemData2.expire_date;
                        _useItemData2.item_code = _targetItemData2.item_code;
                        _useItemData2.item_status = _targetItemData2.item_status;
                        _useItemData2.item_type = _targetItemData2.item_type;
                        _useItemData2.ComposeKey = _targetItemData2.ComposeKey;
                        _useItemData2.take_status = _targetItemData2.take_status;
                        _useItemData2.item_amount = MonoSingleton<StageManager>.Instance.m_StageData.IsDisconnectUseItem().Item1;
                        _reward.use_item_data.Add(_useItemData2);
                    }
                }
                // bonusAccumulation is incremented on each win before the request. The analytics
                // event carries the stage id, the continued flag as 0 or 1, two item-usage values,
                // and the used item's name with "(Clone)" removed, or null when there is no item.
                MonoSingleton<Player>.Instance.m_LocalData.bonusAccumulation++;
                MonoSingleton<SocketNetManager>.Instance.RequestSingleStageReward(_reward, ShowSinglePassResult);

                MonoSingleton<AnalyticsService>.Instance.SendEvent(
                    Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnStageCleared, new object[]
                    {
                        _reward.stage_id,
                        System.Convert.ToInt32(m_StageData.hasContinued),
                        m_StageData.GetPlayer().m_isItemUsed.Item2,
                        m_StageData.GetPlayer().m_isItemUsed.Item1,
                        m_StageData.GetPlayer().m_Item.Item1?.name.Replace("(Clone)","")
                    });
            }
            else
            {//失敗でのリザルトでは報酬ボーナススコアを送らない.
                // On a loss the score is sent as 0, the same disconnect item handling applies, and
                // the reply goes to ShowSingleFailResult.
                _reward.stage_score = 0;
                if (MonoSingleton<StageManager>.Instance.m_StageData.IsDisconnectUseItem().Item1 > 0)
                {//強制結果でスキルを使っていた場合、行動回数巻き戻し分を戻す.
                    Packet.UserItem _targetItemData2 = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code);
                    if (_targetItemData2 != null)
                    {
                        Packet.UserItem _useItemData2 = new Packet.UserItem();
                        _useItemData2.account_sid = _targetItemData2.account_sid;
                        _useItemData2.create_date = _targetItemData2.create_date;
                        _useItemData2.expire_date = _targetItemData2.expire_date;
                        _useItemData2.item_code = _targetItemData2.item_code;
                        _useItemData2.item_status = _targetItemData2.item_status;
                        _useItemData2.item_type = _targetItemData2.item_type;
                        _useItemData2.ComposeKey = _targetItemData2.ComposeKey;
                        _useItemData2.take_status = _targetItemData2.take_status;
                        _useItemData2.item_amount = MonoSingleton<StageManager>.Instance.m_StageData.IsDisconnectUseItem().Item1;
                        _reward.use_item_data.Add(_useItemData2);
                    }
                }
                MonoSingleton<SocketNetManager>.Instance.RequestSingleStageReward(_reward, ShowSingleFailResult);
            }
        }
    }
}

/// <summary>
/// リザルトのボタンを押した時の演出.
/// </summary>
public void PlayResultBoardButton (bool isPlayerWin, bool isVersus)
{
    // Picks the animator the same way as PlayResultBoardUI; only the story animator uses separate
    // win and loss button triggers.
    if (isVersus)
    {
        m_VersusAnimator.SetTrigger("Btn");
    }
    else
    {
        if(m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
        {
            m_BonusAnimator.SetTrigger("Btn");
        }
        else 
        {
            if (isPlayerWin)
            {
                m_StoryAnimator.SetTrigger("Btn_Win");
            }
            else
            {
                m_StoryAnimator.SetTrigger("Btn_Lose");
            }
        }
    }
}

/// <summary>
/// リザルト画面を閉じる.
/// </summary>
public void CloseResultBoard (bool isVersus)
{
    // Plays Out on the animator for the current mode, chosen as in PlayResultBoardButton.
    if (isVersus)
    {
        m_VersusAnimator.SetTrigger("Out");
    }
    else
    {
        if(m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
        {
            m_BonusAnimator.SetTrigger("Out");
        }
        else
        {
            m_StoryAnimator.SetTrigger("Out");
        }
    }
}

/// <summary>
/// リトライ.
/// </summary>
public void RestartClick()
{
    // Asks the stage data to restart the stage.
    m_StageData.SetStageRestart(true);
}

/// <summary>
/// ストーリーモード次のステージボタン.
/// </summary>
public void NextStageClick()
{
    // Asks the stage data to move to the next stage; Update also calls this on an escape click
    // once the result is finished.
    m_StageData.Go2NextStage(true);
}

/// <summary>
/// 結果画面出力完了を判断.
/// </summary>
/// <returns>result play end.</returns>
public bool IsResultPlayEnd()
{
    // True once the step machine finishes or a story loss reply has arrived; PlayResultBoardUI
    // clears it again.
    return m_isResultFinish;
}

public bool IsQuitWaitReceive()
{
    return m_isQuitWaitReceive;
}

/// <summary>
/// return void.
/// </summary>
public void SetWinner(bool isPlayer)
{
    // Has to be set before PlayResultBoardUI: it chooses the versus battle_status, the story win
    // or loss request and callback, and the versus intro animation.
    m_isPlayerWin = isPlayer;
}

/// <summary>
/// ステージクリアを判定.
/// </summary>
public bool IsPassStage()
{
    return m_isPassStage;
}

/// <summary>
/// return void.
/// </summary>
public void PressScrollRect()
{
    m_isRectDrap = true;
}

/// <summary>
/// return void.
/// </summary>
public void ReleaseScrollRect()
{
    m_isRectDrap = false;
}

/// <summary>
/// Returns true unless the scroll rect is held, that is, between PressScrollRect and
/// ReleaseScrollRect.
/// </summary>
public bool IsLeaveResult()
{
    if (m_isRectDrap == false)
    {
        return true;
    }
    return false;
}
}
