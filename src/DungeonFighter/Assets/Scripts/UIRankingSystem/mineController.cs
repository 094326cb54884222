/*
 * Switches all three ranking tabs to their mine data sources and row prefabs, as the counterpart
 * of the ranged controller; the panel calls changeDataSource when this range toggle turns on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class mineController : rangeTypeController
{

    public worldCycleController worldCycleController;
    public worldIntegralController worldIntegralController;
    public friendController friendController;

    public UIIconRank worldCyclePrefab;
    public UIIconRank worldIntegralPrefab;
    public UIIconRank friendPrefab;
    
    /// <summary>
    /// getDataSource and setFactory have no meaning for a range controller and throw.
    /// </summary>
    public override List<DataCenter.RankingData> getDataSource()
    {
        throw new NotSupportedException();
    }

    public override void setFactory(dataSourceFactory dataSourceFactory)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Factories and prefabs take effect only when the panel next re-reads the rank controllers.
    /// </summary>
    public override void changeDataSource()
    {
        worldCycleController.setFactory(new worldCycleMineDataSourceFactory());
        worldIntegralController.setFactory(new worldIntegralMineDataSourceFactory());
        friendController.setFactory(new friendMineDataSourceFactory());

        worldCycleController.setPrefabItem(worldCyclePrefab);
        worldIntegralController.setPrefabItem(worldIntegralPrefab);
        friendController.setPrefabItem(friendPrefab);
    }
}
