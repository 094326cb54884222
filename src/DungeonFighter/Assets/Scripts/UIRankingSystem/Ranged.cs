/*
 * Switches all three ranking tabs to their ranged data sources. changeDataSource gives the
 * world-cycle, world-integral and friend controllers new range factories and their row prefabs,
 * which the panel reads on its next refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// normal 原始名稱 ,目前原始  "前後N位區間" 表示
/// </summary>
public class normalRangeController : rangeTypeController
{

    public worldCycleController worldCycleController;
    public worldIntegralController worldIntegralController;
    public friendController friendController;

    public UIIconRank worldCyclePrefab;
    public UIIconRank worldIntegralPrefab;
    public UIIconRank friendPrefab;
    
    /// <summary>
    /// Only changeDataSource is supported; this controller holds no data of its own, so both this
    /// method and setFactory throw.
    /// </summary>
    public override List<DataCenter.RankingData> getDataSource()
    {
        throw new NotSupportedException();
    }

    public override void setFactory(dataSourceFactory dataSourceFactory)
    {
        throw new NotSupportedException();
    }

    public override void changeDataSource()
    {
        worldCycleController.setFactory(new worldCycleRangeDataSourceFactory());
        worldIntegralController.setFactory(new worldIntegralRangeDataSourceFactory());
        friendController.setFactory(new friendRangeDataSourceFactory());

        worldCycleController.setPrefabItem(worldCyclePrefab);
        worldIntegralController.setPrefabItem(worldIntegralPrefab);
        friendController.setPrefabItem(friendPrefab);
    }
}
