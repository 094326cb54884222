/*
 * Base for range toggles; the panel uses only changeDataSource, to reconfigure the rank
 * controllers.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class rangeTypeController : MonoBehaviour
{
    public abstract List<DataCenter.RankingData> getDataSource();

    public abstract void setFactory(dataSourceFactory dataSourceFactory);
    public abstract void changeDataSource();
}
