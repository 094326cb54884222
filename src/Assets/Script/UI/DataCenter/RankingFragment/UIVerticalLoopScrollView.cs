/*
 * Drives a vertical ranking list on top of infiniteScrollview. It supplies the Y-axis measurements
 * the base uses to place rows, runs a timed scroll animation, and fills each row's UIIconRank from
 * ranking data. setMoveOffset starts an animation by picking a direction flag and resetting the
 * timer. Each later moveContent call then nudges the content until time seconds have passed.
 * setItem resets a row through initItem before filling it, so values from an earlier fill do not
 * carry over.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static DataCenter;

public class VerticalInfiniteScroll : infiniteScrollview {
    private float moveOffset;
    /// <summary>
    /// Length of one scroll animation in seconds; moveContent divides elapsed time by it to get
    /// progress from 0 to 1.
    /// </summary>
    private float time = 1;
    private float sumTime = 0;
    /// <summary>
    /// Progress point where the per-call step peaks; with 0.5 the step grows until mid-animation
    /// and shrinks after it.
    /// </summary>
    private float deceleratePivot = 0.5f;
    public float decelerate = 0.1f;

    protected override float getDimension(Vector2 vector)
    {
        return vector.y;
    }

    /// <summary>
    /// The sign of moveOffset picks the direction flag, and zero counts as downward. Resetting
    /// sumTime restarts the animation even if one is already running.
    /// </summary>
    public override void setMoveOffset(float moveOffset)
    {
        this.moveOffset = moveOffset;
        if (moveOffset > 0) {
            pressScrollUpBTN = true;
            pressScrollDownBTN = false;
        } else {
            pressScrollUpBTN = false;
            pressScrollDownBTN = true;
        }
        sumTime = 0f;
    }

    public override void moveContent()
    {
        sumTime += Time.deltaTime;
        float deltaTimeRateFromStart = (sumTime / time);
        // Once progress reaches 1, both flags clear and no further movement is applied.
        if (deltaTimeRateFromStart < 1f) {
            translateWithDecerate(deltaTimeRateFromStart);
        } else {
            pressScrollUpBTN = false;
            pressScrollDownBTN = false;
        }
    }

    private void translateWithDecerate(float deltaTimeRateFromStart)
    {
        // The step follows a triangle over progress p: moveOffset * (0.5 - |0.5 - p|). With
        // moveOffset 20, p = 0.1 gives 2, p = 0.5 gives 10 and p = 0.9 gives 2, so motion eases in
        // and out.
        float speed = moveOffset * (deceleratePivot - Math.Abs(deceleratePivot - deltaTimeRateFromStart));
        content.localPosition += new Vector3(0,speed,0);
    }

    override protected float getPos(RectTransform item)
    {
        // Row position as seen from the viewport: its local Y offset by the content's Y.
        return item.localPosition.y + content.localPosition.y;
    }

    override protected float getSize(RectTransform item)
    {
        // Row extent is the LayoutElement minimum height plus the group spacing, e.g. 80 + 10 =
        // 90. Both components must exist on the row and the content.
        return item.GetComponent<LayoutElement>().minHeight + content.GetComponent<VerticalLayoutGroup>().spacing;
    }

    override protected Vector2 getVector(float value)
    {
        return new Vector2(0, value);
    }

    override protected int oneOrMinusOne()
    {
        return 1;
    }

    override public void setPrefabItem(GameObject prefab)
    {
        prefabItem = prefab;
    }

    protected void setUserItem(int index, GameObject newItem, RankingData rankData)
    {
        UIIconRank uiItem = newItem.GetComponent<UIIconRank>();
        uiItem.turnOnMineMode();
        // Rank, name and flag come from the local player's remote data rather than from the row's
        // ranking entry.
        uiItem.Rank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
        uiItem.Name = MonoSingleton<Player>.Instance.m_RemoteAttData.account_nickname;
        uiItem.SetupFlag(MonoSingleton<Player>.Instance.m_RemoteData.account_country);
    }

    override protected void setItem(int index, GameObject newItem, RankingData rankData)
    {
        initItem(newItem);
        if (rankData != null)
        {
            UIIconRank uiItem = newItem.GetComponent<UIIconRank>();
            uiItem.Name = rankData.Name;
            uiItem.Rank = rankData.Rank;
            uiItem.Score = rankData.Score;
            uiItem.index = index;
            // Places 1 through 999 show as numbers; 0, negatives and 1000 or more show "---".
            if(rankData.place > 0 &&  rankData.place < 1000) {
                uiItem.Place = rankData.place;
            } else {
                uiItem.setPlaceWithString("---");
            }

            // A portrait loads only for an ID that is neither empty nor "-"; otherwise the
            // portrait set by initItem stays.
            if (!rankData.SNSID.Equals("") && !rankData.SNSID.Equals("-"))
            {
                uiItem.SetupImage(rankData.SNSID);
            }

            // Country "--" falls back to the same flag that initItem sets by default.
            if (!rankData.Country.Equals("--"))
            {
                uiItem.SetupFlag(rankData.Country);
            }
            else
            {
                uiItem.SetupFlag("TW");
            }

            // This runs after the general fill, so the player's own fields replace the entry's.
            if (this.userIndex == index)
            {
                setUserItem(index, newItem, rankData);
            }

        }
    }

    protected void initItem(GameObject newItem)
    {
        UIIconRank uiItem = newItem.GetComponent<UIIconRank>();
        uiItem.Name = "--";
        uiItem.Rank = 0;
        uiItem.Score = 0;
        uiItem.index = 0;
        uiItem.SetupFlag("TW");
        uiItem.turnOffMineMode();
        uiItem.initPortrait();
    }
}
