/*
 * World-cycle tab controller that forwards data, place and user-index queries to whichever factory
 * a range controller set last.
 */
using System.Collections.Generic;
using UnityEngine;
public class worldCycleController : rankTypeController
{
    private dataSourceFactory dataSource;
    private UIIconRank prefabItem;
    /// <summary>
    /// Starts on the range factory so queries work before any range toggle; a setFactory call made
    /// before this Awake is overwritten.
    /// </summary>
    void Awake()
    {
        dataSource = new worldCycleRangeDataSourceFactory();
    }
    public override Dictionary<long, DataCenter.RankingData> getDataSource()
    {
        return dataSource.getDataSource();
    }
    
    public override void setFactory(dataSourceFactory dataSourceFactory)
    {
        dataSource = dataSourceFactory;
    }

    public override void setPrefabItem(UIIconRank prefabItem)
    {
        this.prefabItem = prefabItem;
    }

    public override UIIconRank getPrefabItem()
    {
        return prefabItem;
    }
    public override long getFirstPlace()
    {
        return getPlace(0);
    }
    public override long getPlace(int UIIndex)
    {
        return dataSource.getPlace(UIIndex);
    }
    /// <summary>
    /// Combines the factory's user index with getPlace on the same factory.
    /// </summary>
    public override long getUserPlace()
    {
        return dataSource.getPlace(getUserIndex());
    }

    public override int getUserIndex()
    {
        return dataSource.getUserIndex();
    }
}
