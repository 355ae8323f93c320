/*
 * Holds one tank's id, level and sets of fish, plants and food. Json.NET writes the private
 * fields, and the public properties carry JsonIgnore so each collection is written once. The
 * create methods build a new object, store its spawner record id where one applies and add it to
 * the matching set; the remove methods take it back out.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class Tank 
{
	///
	// property
	///

	// serialized field
	[JsonProperty]
	private int m_id ;

	[JsonProperty]
	private int m_level = 1 ;

	[JsonProperty]
	private HashSet<Fish> m_fishes = new HashSet<Fish>() ;

	[JsonProperty]
	private HashSet<Plant> m_plants = new HashSet<Plant>() ;
	
	[JsonProperty]
	private HashSet<Food> m_foods = new HashSet<Food>() ;
	
	// not serialized property
	[JsonIgnore]
	public HashSet<Fish> Fishes{ get { return m_fishes ; } }
	[JsonIgnore]
	public HashSet<Plant> Plants{ get { return m_plants ; } }
	[JsonIgnore]
	public HashSet<Food> Foods{ get { return m_foods ; } }
	[JsonIgnore]
	public int Level{ get { return m_level; } set { m_level = value; } }
	[JsonIgnore]
	public int Id{ get { return m_id ; } }

	///
	// function
	///
	
	public Tank(int id)
	{
		m_id = id ;
	}

	// fish
	public Fish CreateFish( RefFishSpawner refFishSpawner )
	{
		Fish fish = new Fish() ;
		fish.m_refFishSpawnerId = refFishSpawner.id ;
		// Gender follows the set size before adding: 0 fish gives Male and 1 gives Female.
		// Removals change the count, so two fish in a row can get the same gender.
		fish.m_gender = ( m_fishes.Count % 2 == 0 ? GameMgr.Gender.Male : GameMgr.Gender.Female ) ;

		m_fishes.Add( fish ) ;
		
		return fish ;
	}
	
	public void RemoveFish( Fish fish )
	{
		m_fishes.Remove( fish ) ;
	}
	




	// plants	
	public Plant CreatePlant( RefPlantSpawner refPlantSpawner )
	{
		Plant plant = new Plant() ;
		plant.m_refPlantSpawnerId = refPlantSpawner.id ;
		
		m_plants.Add( plant ) ;
		
		return plant ;
	}
	
	public void RemovePlant( Plant plant )
	{
		m_plants.Remove( plant ) ;
	}
	
	
	
	

	// food
	public Food CreateFood()
	{
		Food food = new Food() ;
		
		m_foods.Add( food ) ;
		
		return food ;
	}
	
	public void RemoveFood( Food food )
	{
		m_foods.Remove( food ) ;
	}
}
