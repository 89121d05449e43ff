/*
 * Scene-wide bookkeeping for enemies, reached through the static Instance set in Awake. It keeps
 * the list of active enemies, the skeleton spawn points still available, and four weight counters
 * that cap how much engagement and attack pressure rests on the player and on Hodor at once.
 * Callers add weight with StartAttack or StartEng and must remove the same weight with the
 * matching End call and the same isPlayer flag, since the counters only move through these pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyRegistry : MonoBehaviour {
	
	public List<SkeletonSpawn> skeletonsSpawnPoint = new List<SkeletonSpawn>();
	[HideInInspector]
	public List<Enemy> activeEnemy = new List<Enemy>();
	[HideInInspector]
	public int curEngWeightOnPlayer;
	[HideInInspector]
	public int curEngWeightOnHodor;
	[HideInInspector]
	public int curAttackWeightOnPlayer;
	[HideInInspector]
	public int curAttackWeightOnHodor;
	public int maxAttackWeightOnPlayer = 10;
	public int maxAttackWeightOnHodor = 10;
	public int maxEngWeightOnPlayer = 10;
	public int maxEngWeightOnHodor = 10;
	private static EnemyRegistry m_instance;
	public static EnemyRegistry Instance{
		get{
			return m_instance;
		}
	}


	private void Awake(){
		m_instance = this;
		curAttackWeightOnPlayer = 0;
		curEngWeightOnPlayer = 0;
		curAttackWeightOnHodor = 0;
		curEngWeightOnHodor = 0;
	}

	public void AddSkeltonSpawnpoint(SkeletonSpawn skeletonSpawn)
	{
		skeletonsSpawnPoint.Add(skeletonSpawn);
	}
	
	public void RemoveSkeltonSpawnpoint(SkeletonSpawn skeletonSpawn)
	{
		skeletonsSpawnPoint.Remove(skeletonSpawn);
	}

	public SkeletonSpawn GetSkeltonSpawnpoint()
	{
		if(skeletonsSpawnPoint.Count > 0)
		{
			// Integer Random.Range excludes the upper bound, so with 3 points the index is 0, 1 or
			// 2.
			return skeletonsSpawnPoint[Random.Range(0,skeletonsSpawnPoint.Count)];
		}
		return null;
	}

	public bool CanSpawnSkelton()
	{
		if(skeletonsSpawnPoint.Count > 0)
		{
			return true;
		}

		return false;
	}
	
	public void Register(Enemy enemy)
	{
		activeEnemy.Add(enemy);
	}
	
	public void Unregister(Enemy enemy)
	{
		activeEnemy.Remove(enemy);
	}
	
	public bool IsOtherEnemyDamage(Enemy enemy){
		if(GetDamagedEnemy(enemy) !=null){
			return true;
		}
		return false;
	}

	public Transform GetDamagedEnemy(Enemy enemy)
	{
		Enemy targetEnemy = null;
		float healthRatio = 1f;
		// Finds the other enemy with the lowest health ratio below 1. Ties keep the first in list
		// order, and fully healthy enemies are never picked.
		for(int i=0; i< activeEnemy.Count;i++){
			if(enemy != activeEnemy[i] && activeEnemy[i].m_healthRatio < 1f){
				if(activeEnemy[i].m_healthRatio < healthRatio){
					healthRatio = activeEnemy[i].m_healthRatio;
					targetEnemy = activeEnemy[i];
				}
			}
		}
		if(targetEnemy != null){
			return targetEnemy.transform;
		}
		return null;
	}

	public void StartAttack(int weight, bool isPlayer)
	{
		if(isPlayer){
			curAttackWeightOnPlayer += weight;
		}else{
			curAttackWeightOnHodor += weight;
		}
	}

	public void EndAttack(int weight, bool isPlayer)
	{
		if(isPlayer){
			curAttackWeightOnPlayer -= weight;
		}else{
			curAttackWeightOnHodor -= weight;
		}
	}

	public void StartEng(int weight, bool isPlayer)
	{
		if(isPlayer){
			curEngWeightOnPlayer += weight;		
		}else{
			curEngWeightOnHodor += weight;		
		}
	}

	public void EndEng(int weight, bool isPlayer)
	{
		if(isPlayer){
			curEngWeightOnPlayer -= weight;	
		}else{
			curEngWeightOnHodor -= weight;		
		}
	}

	public bool CanAttackOnPlayer(){
		// Checks only the current total, so a weight added afterwards can overshoot. With max 10
		// and current 9 this passes, and a weight of 3 then makes the total 12. Further checks
		// fail until weight is removed.
		if(curAttackWeightOnPlayer < maxAttackWeightOnPlayer){
			return true;
		}
		return false;
	}
	
	public bool CanEngWithPlayer(){
		if(curEngWeightOnPlayer < maxEngWeightOnPlayer){
			return true;
		}
		return false;
	}

	public bool CanAttackOnHodor(){
		if(curAttackWeightOnHodor < maxAttackWeightOnHodor){
			return true;
		}
		return false;
	}
	
	public bool CanEngWithHodor(){
		if(curEngWeightOnHodor < maxEngWeightOnHodor){
			return true;
		}
		return false;
	}
}
