using Belsavel.Core;
using UnityEngine;
using Belsavel.CellBoard.NPCs;
using Belsavel.Events;
using System.Diagnostics;

namespace Belsavel.Game
{
	public class NPCSpawnPoint : MonoBehaviour
	{

		public NPCSpawnSelector spawnSelector;
		public int maxActiveNPCs = 4;

		// These are all measured as seconds.
		// The Spawn Point uses a set of formulas to calculate the time between
		//  spawning a new NPC. There are two fixed points and a number of variable
		//  inputs we use to interpolate between two given points, essentially returning a Y-Intercept on a line.
		//  The first point is the Base values and the second point is the Maximum
		//  These set the minimum and maximum amount of time in seconds.
		public float baseNPCSpawnFrequency = 5f;
		public float maxNPCSpawnFrequency = 15f;

		// These are all user and game variables.
		// In this case, Happiness is the input variable.
		// The higher the happiness, the faster the NPCs are spawned
		public float baseNPCHappinessRating = 1.0f;
		public float maxNPCHappinessRating = 10.0f;

		// Read Only property on the time to the next NPC
		public long TimeUntilNextSpawn
		{
			// Returns the remaining milliseconds. While the time scale is 0, it returns
			// long.MaxValue, which stops any spawn.
			get
			{
				//the stopwatch variable my get destroyed at anytime
				if(_stopWatch == null)
				{
					return _currentSpawnIntervalMs;
				}
				if(Time.timeScale.Equals(0f))
					return long.MaxValue;
				
				return _currentSpawnIntervalMs - (long)( _stopWatch.ElapsedMilliseconds * Time.timeScale );
			}
		}


		int _activeNPCs = 0;
		Stopwatch _stopWatch;
		[SerializeField]
		int _currentSpawnIntervalMs;

		//Unity Method Overrides
		void Awake()
		{
			// The NPC count is kept by counting global awake and destroyed events, so every NPC
			// counts here, not only the ones from this point.
			NPC.GameObjectAwokenEvent += HandleGameObjectAwokenEvent;
			NPC.GameObjectDestroyedEvent += HandleGameObjectDestroyedEvent;
			NPCEventManager.NPCNavigationPaused += HandleNPCNavigationPaused;
			NPCEventManager.NPCNavigationResumed += HandleNPCNavigationResumed;
			_stopWatch = new Stopwatch();
			InitSpawnVariables();
		}

		void Start()
		{
			if(NPCEventManager.IsNavigationPaused) {
				return;
			}

			_stopWatch.Start();
		}

		void OnDestroy()
		{
			NPC.GameObjectAwokenEvent -= HandleGameObjectAwokenEvent;
			NPC.GameObjectDestroyedEvent -= HandleGameObjectDestroyedEvent;
			NPCEventManager.NPCNavigationPaused -= HandleNPCNavigationPaused;
			NPCEventManager.NPCNavigationResumed -= HandleNPCNavigationResumed;
		}

		void InitSpawnVariables()
		{
			baseNPCSpawnFrequency = AppConstants.Instance.BaseNPCSpawnFrequency;
			maxNPCSpawnFrequency = AppConstants.Instance.MaxNPCSpawnFrequency;
			baseNPCHappinessRating = AppConstants.Instance.BaseNPCHappinessRating;
			maxNPCHappinessRating = AppConstants.Instance.MaxNPCHappinessRating;
			maxActiveNPCs = AppConstants.Instance.MaxAvatarsOnBoard;
		}

		void UpdateSpawnIntervals()
		{



			// get the happiness again in case it changed
			// Grab our current Happiness
			float happiness;

			happiness = baseNPCHappinessRating;
			happiness = UserInfo.Instance.Happiness;

			// Get the variable amount of happiness. This ISN'T the overall happiness, but just
			//  the amount between the base happiness rating and the maximum happiness rating
			float variableHappiness = 0;
			// Guards against division by zero when both ratings are equal; the happiness fraction
			// then stays 0.
			if(maxNPCHappinessRating != baseNPCHappinessRating)
				variableHappiness = ((happiness - baseNPCHappinessRating) / (maxNPCHappinessRating - baseNPCHappinessRating));

			// Use this value to interpolate between the two frequencies
			float newSpawnFrequency = baseNPCSpawnFrequency - (((baseNPCSpawnFrequency) - maxNPCSpawnFrequency) * variableHappiness);

			// Bounds to keep the frequency between our two frequencies
			_currentSpawnIntervalMs = (int)(1000 * Mathf.Clamp(newSpawnFrequency, maxNPCSpawnFrequency, baseNPCSpawnFrequency));

		}

		void Update()
		{
			if(!spawnSelector.IsValid()) {
				//	-- Disable the spawn point if we forgot to setup our NPC spawns!
				enabled = false;
				return;
			}

			UpdateSpawnIntervals();

			if(CanSpawn()) {
				Spawn();
			}
		}

		//Whether or not our maxNPCs have spawned
		protected bool CanSpawn()
		{

			if(_activeNPCs >= maxActiveNPCs)
			{
				return false;
			}

			return (TimeUntilNextSpawn <= 0);
		}

		// Spawns the NPC and resets our counter for the next NPC.
		protected void Spawn()
		{
			// The stopwatch is restarted before the prefab loads, so the next interval counts from
			// the request.
			_stopWatch.Reset();
			_stopWatch.Start();
			spawnSelector.SelectAndSpawnNPC(transform);
		}
		//	--	Event Handlers

		void HandleGameObjectAwokenEvent(NPC sender)
		{
			_activeNPCs++;
		}

		void HandleGameObjectDestroyedEvent(NPC sender)
		{
			_activeNPCs--;
		}

		void HandleNPCNavigationPaused()
		{
			_stopWatch.Stop();
		}

		void HandleNPCNavigationResumed()
		{
			_stopWatch.Start();
		}
	}
}
