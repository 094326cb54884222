/*
 * Provides six ranking data sources, one for each of the friend, world-cycle and world-integral
 * boards in a "mine" or a "ranged" view. Each reads its lists straight from the DataCenter
 * singleton on every call, so it always sees current data and holds no state of its own. Each maps
 * a UI row index to a ranking place. The "mine" sources report the user's stored index, while the
 * "ranged" ones return -1. The file also holds GameObjectPool, a queue-backed pool that creates
 * copies of a prefab up front and hands them out in first-in, first-out order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class friendMineDataSourceFactory:dataSourceFactory{

	public Dictionary<long, DataCenter.RankingData> getDataSource(){
		return MonoSingleton<DataCenter>.Instance.m_Data.m_mineFriendRanking;
	}

	/// <summary>
	/// A row past the end of the mapping returns the negated mapping count. For example, with 5
	/// entries, index 7 gives -5, and an empty mapping gives 0.
	/// </summary>
	public long getPlace(int UIIndex){
		if (UIIndex < MonoSingleton<DataCenter>.Instance.m_Data.mineFriendRankUIIndexPlaceMapping.Count) {
			return MonoSingleton<DataCenter>.Instance.m_Data.mineFriendRankUIIndexPlaceMapping[UIIndex];
		} else {
			return -MonoSingleton<DataCenter>.Instance.m_Data.mineFriendRankUIIndexPlaceMapping.Count;
		}
	}

	/// <summary>
	/// Returns the user's stored position on the friend board; the ranged sources return -1 here
	/// instead.
	/// </summary>
	public int getUserIndex(){
		return MonoSingleton<DataCenter>.Instance.m_Data.mineIndexOfFriend;
	}

}

public class friendRangeDataSourceFactory:dataSourceFactory{

	public Dictionary<long, DataCenter.RankingData> getDataSource(){
		return MonoSingleton<DataCenter>.Instance.m_Data.m_rangedFriendRankingList;
	}

	public long getPlace(int UIIndex){
		if (UIIndex < MonoSingleton<DataCenter>.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping.Count) {
			return MonoSingleton<DataCenter>.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping[UIIndex];
		} else {
			return -MonoSingleton<DataCenter>.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping.Count;
		}
	}

	public int getUserIndex(){
		return -1;
	}

}

/// <summary>
/// Same pattern as the friend sources, over the world-cycle board's "mine" lists and stored user
/// index.
/// </summary>
public class worldCycleMineDataSourceFactory:dataSourceFactory{

	public Dictionary<long, DataCenter.RankingData> getDataSource(){
		return MonoSingleton<DataCenter>.Instance.m_Data.m_mineWorldCycleRanking;
	}

	public long getPlace(int UIIndex){
		if (UIIndex < MonoSingleton<DataCenter>.Instance.m_Data.mineWorldCycleRankUIIndexPlaceMapping.Count) {
			return MonoSingleton<DataCenter>.Instance.m_Data.mineWorldCycleRankUIIndexPlaceMapping[UIIndex];
		} else {
			return -MonoSingleton<DataCenter>.Instance.m_Data.mineWorldCycleRankUIIndexPlaceMapping.Count;
		}
	}

	public int getUserIndex(){
		return MonoSingleton<DataCenter>.Instance.m_Data.mineIndexOfWorldCycle;
	}

}

/// <summary>
/// Same pattern over the world-cycle "ranged" lists, with no user index.
/// </summary>
public class worldCycleRangeDataSourceFactory:dataSourceFactory{

	public Dictionary<long, DataCenter.RankingData> getDataSource(){
		return MonoSingleton<DataCenter>.Instance.m_Data.m_rangedWorldCycleRankingList;
	}

	public long getPlace(int UIIndex){
		if (UIIndex < MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping.Count) {
			return MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping[UIIndex];
		} else {
			return -MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping.Count;
		}
	}

	public int getUserIndex(){
		return -1;
	}

}


/// <summary>
/// Same pattern over the world-integral board's "mine" lists and stored user index.
/// </summary>
public class worldIntegralMineDataSourceFactory:dataSourceFactory{

	public Dictionary<long, DataCenter.RankingData> getDataSource(){
		return MonoSingleton<DataCenter>.Instance.m_Data.m_mineWorldIntegralRanking;
	}

	public long getPlace(int UIIndex){
		if (UIIndex < MonoSingleton<DataCenter>.Instance.m_Data.mineWorldIntegralRankUIIndexPlaceMapping.Count) {
			return MonoSingleton<DataCenter>.Instance.m_Data.mineWorldIntegralRankUIIndexPlaceMapping[UIIndex];
		} else {
			return -MonoSingleton<DataCenter>.Instance.m_Data.mineWorldIntegralRankUIIndexPlaceMapping.Count;
		}
	}

	public int getUserIndex(){
		return MonoSingleton<DataCenter>.Instance.m_Data.mineIndexOfWorldIntegral;
	}

}

/// <summary>
/// Same pattern over the world-integral "ranged" lists, with no user index.
/// </summary>
public class worldIntegralRangeDataSourceFactory:dataSourceFactory{

	public Dictionary<long, DataCenter.RankingData> getDataSource(){
		return MonoSingleton<DataCenter>.Instance.m_Data.m_rangedWorldIntegralRankingList;
	}

	public long getPlace(int UIIndex){
		if (UIIndex < MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldIntegralRankUIIndexPlaceMapping.Count) {
			return MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldIntegralRankUIIndexPlaceMapping[UIIndex];
		} else {
			return -MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldIntegralRankUIIndexPlaceMapping.Count;
		}
	}

	public int getUserIndex(){
		return -1;
	}

}

public class GameObjectPool: MonoBehaviour {

    //--------------------------------------------------
    // publish members
    //--------------------------------------------------
    public GameObject pooledObject;  
    /// <summary>
    /// Read only inside initPool, so changing it afterwards has no effect until initPool runs
    /// again.
    /// </summary>
    public int initPoolSize = 20;   //how many in pool
	public bool isGrow = true;   //need to grow if pool size is zero?
    //--------------------------------------------------
    // private members
    //--------------------------------------------------
    Queue<GameObject> pooledObjects;
    
    //method to init data
	public void initPool (GameObject pooledObject){

		this.pooledObject = pooledObject;
		pooledObjects = new Queue<GameObject> ();   //empty queue

		//init gameObject pool
		for (int i = 0; i < initPoolSize; i++) {
			GameObject obj = Instantiate (pooledObject) as GameObject;
			// Copies start inactive and stay hidden until they are handed out and activated by the
			// caller.
			obj.SetActive (false);  //deactive to return to pool
			pooledObjects.Enqueue (obj);
		}
	
	}

	// get an object from pool
	public GameObject getAObject(){
		// initPool must have run with initPoolSize of at least 1, because Queue.Dequeue throws
		// InvalidOperationException when the queue is empty.
		GameObject pooledObject = pooledObjects.Dequeue ();
		// Growth adds one object only when a take empties the queue. With 20 pooled objects, the
		// 20th call triggers growth, so the 21st call still succeeds and, with isGrow true, the
		// queue never runs dry.
		if (isGrow && 0 == pooledObjects.Count) {
			GameObject newObject = Instantiate (this.pooledObject) as GameObject;
			pooledObjects.Enqueue (newObject);
            Debug.Log("add new gameobject for gameObject pool, size:" + pooledObjects.Count);
		}
		return pooledObject;
	}

	// return an object to pool
	public void returnObject( GameObject objToEnqueue){
		// A returned object is deactivated and queued at the back, so it is handed out only after
		// every object already waiting.
		objToEnqueue.SetActive (false);
		pooledObjects.Enqueue (objToEnqueue);
	}

}
