/*
 * Contract for one ranking tab: place-keyed rows, the mapping from scroll index to place, the
 * user's index, and the row prefab set by a range controller.
 */
using System.Collections.Generic;
using UnityEngine;
public abstract class rankTypeController : MonoBehaviour
{
    public abstract Dictionary<long,DataCenter.RankingData> getDataSource();

    public abstract void setFactory(dataSourceFactory dataSourceFactory);
    public abstract void setPrefabItem(UIIconRank prefabItem);
    public abstract UIIconRank getPrefabItem();
    public abstract long getFirstPlace();
    public abstract long getPlace(int UIIndex);
    public abstract long getUserPlace();
    public abstract int getUserIndex();

}
