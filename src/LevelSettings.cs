/*
 * Holds per-level tuning and turns the weighted list of spawnable types into a fixed 100-slot
 * lookup table. A caller can then choose a type by picking a random slot. PopulateProbabilities
 * must run before probabilityRange is read, and again whenever the weights change.
 */
using UnityEngine;

[System.Serializable]
public class spawnObjectSettings 
{
	public Spawner.spawnObjectTypes objectType;
	
	public float probabilityOfSpawn = 1;
}

[System.Serializable]
public class LevelSettings 
{
	private const int probabilitiesArraySize = 100;
	
	public float spawnTimeMultiplier = 1;
	
	public float levelTimeInSeconds = 30;
	
	public spawnObjectSettings[] objectsInThisLevel;
	
	[HideInInspector]
	public Spawner.spawnObjectTypes[] probabilityRange;
	
	[HideInInspector]
	public bool isPlayedThisRound;
	
	public void PopulateProbabilities()
	{
		float total = 0;
		
		for(int i = 0; i < objectsInThisLevel.Length; i++)
		{
			total += objectsInThisLevel[i].probabilityOfSpawn;
		}
		
		float prob = 1.0f / total;
		
		probabilityRange = new Spawner.spawnObjectTypes[probabilitiesArraySize];
		
		int index = 0;
		
		for(int i = 0; i < objectsInThisLevel.Length; i++)
		{
			// Each type gets its weight's share of 100 slots, truncated; with weights 1 and 2 the
			// total is 3, so the first type gets (int)33.3 = 33 slots and the second (int)66.7 =
			// 66.
			int slotCount = (int)(objectsInThisLevel[i].probabilityOfSpawn * prob * probabilitiesArraySize);
			
			for(int cnt = 0; cnt < slotCount; cnt++)
			{
				probabilityRange[index] = objectsInThisLevel[i].objectType;
				index++;
			}
		}
		
		// Truncation can leave slots unfilled (one in the 1-and-2 example), so each leftover slot
		// gets a uniformly random listed type; this indexes objectsInThisLevel, so the list must
		// hold at least one entry.
		for(; index < probabilityRange.Length ; index++)
		{
			probabilityRange[index] = objectsInThisLevel[Random.Range(0,objectsInThisLevel.Length)].objectType;
		}
	}
	
}
