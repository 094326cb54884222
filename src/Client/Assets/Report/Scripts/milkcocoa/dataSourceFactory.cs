/*
 * Implementers give ranking rows keyed by long, a place for each UI slot, and the user's index.
 */
using System.Collections.Generic;

/// <summary>
/// 排行榜列表的資料來源.
/// </summary>
public interface dataSourceFactory
{
	Dictionary<long, DataCenter.RankingData> getDataSource();

	long getPlace(int UIIndex);

	int getUserIndex();
}
