/*
 * Estimates how many customers the board would have served while the app was away, serves that
 * many orders from counters holding food and pays out the income. Board events keep a list of
 * table cells current, and every run before Initialize is ignored. Each run compares now with the
 * stored last run time, simulates only when the gap exceeds the configured minimum, and then
 * stores the new time. Customers are bounded by spawn rate and table turnover, split across
 * counters, recorded as a change event and shown in a dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game;
using Belsavel.UI;
using System;
using Belsavel.Shop;

/// <summary>
/// Handles fast simulation for the user's current board.
/// </summary>
public class FastSimulationManager : BoardFeature
{
	/// <summary>
	/// Table cells; rebuilt when the initial cells arrive, then kept in step with add and remove
	/// events.
	/// </summary>
	List<Cell> tableCells;
	public static bool disabled = false;
	private bool _setup = false;
	
	// Called to actually run it when everything is ready
	public void Initialize()
	{
		_setup = true;
		PerformFastSimulation();
	}
	
	protected override void HandleAwake()
	{
		BoardManager.OnCellAddedToBoard += HandleOnCellAddedToBoard;
		BoardManager.OnCellRemovedFromBoard += HandleOnCellRemovedFromBoard;
		BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
	}
	
	protected override void HandleOnDestroy()
	{
		BoardManager.OnCellAddedToBoard -= HandleOnCellAddedToBoard;
		BoardManager.OnCellRemovedFromBoard -= HandleOnCellRemovedFromBoard;
		BoardManager.OnInitialCellsAddedToBoard -= HandleOnInitialCellsAddedToBoard;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus) {
			PerformFastSimulation();
		}
	}
	
	protected override void ReloadData()
	{
		// Only simulates when a run time is already stored; otherwise nothing is recorded here.
		if (AppUserInfo.Instance.LastFastSimulationTime > 0) {
			PerformFastSimulation();
		}
	}
	
	void PerformFastSimulation()
	{
		// We have not finished our setup so let's wait a little longer
		if (!_setup) {
			return;
		}
		long now = TimeUtils.Now;

		// With no earlier run time stored, only record the current time.
		if (AppUserInfo.Instance.LastFastSimulationTime <= 0) {
			AppUserInfo.Instance.LastFastSimulationTime = now;
			return;
		}

		// The stored time moves only when a simulation runs, so shorter gaps keep adding up until
		// one passes the minimum.
		int elapsedTime = (int)(now - AppUserInfo.Instance.LastFastSimulationTime);

		if (elapsedTime > AppConstants.Instance.FastSimulationMinTimeElapsed) {
			RunFastSimulation(elapsedTime, false);
			// Stored even when RunFastSimulation exits early, so that time is never simulated
			// again.
			AppUserInfo.Instance.LastFastSimulationTime = now;
		}
	}
	
	void HandleOnCellAddedToBoard(Cell cell)
	{
		if (cell.GetComponent<TableCellBehaviour>()) {
			tableCells.Add(cell);
		}
	}
	
	void HandleOnCellRemovedFromBoard(Cell cell)
	{
		tableCells.Remove(cell);
	}
	
	void HandleOnInitialCellsAddedToBoard(List<Cell> cells)
	{
		tableCells = new List<Cell>();
		foreach(Cell cell in cells)
		{
			if (cell.GetComponent<TableCellBehaviour>()) {
				tableCells.Add(cell);
			}
		}
	}

	void SetupPathfinding()
	{
	}

	List<CounterCellBehaviour> FetchNonemptyCounters()
	{
		return Singleton<CookingProductManager>.Instance.CountersWithFood();
	}
	
	List<Cell> FetchValidTables()
	{
		List<Cell> validTableCells = new List<Cell>();
		foreach(Cell cell in tableCells)
		{
			TableCellBehaviour tableBehaviour = cell.GetComponent<TableCellBehaviour>();
			if (tableBehaviour && tableBehaviour.HasChair) {
				validTableCells.Add(cell);
			}
		}
		
		return validTableCells;
	}

	/// <summary>
	/// Averages the straight-line distance from one door-entry waypoint to each table; returns 0
	/// with no tables or no waypoint, which makes walking time 0.
	/// </summary>
	float FetchAverageDistanceToValidTables(List<Cell> validTableCells)
	{
		if (validTableCells.Count <= 0) {
			return 0f;
		}
		
		NPCWaypoint waypoint = NPCWaypointManager.GetAnyWaypointOfType(NPCWaypointType.DoorEntry);
		if (!waypoint) {
			return 0f;
		}
		
		Vector3 doorPosition = waypoint.transform.position;
		float totalDistance = 0;
		foreach(Cell tableCell in validTableCells)
		{
			TableCellBehaviour table = tableCell.GetComponent<TableCellBehaviour>();
			if (table && table.HasChair) {
				totalDistance += Vector3.Distance(doorPosition, table.transform.position);
			}
		}
		
		return totalDistance / validTableCells.Count;
	}

	private bool CounterHasFood(CounterCellBehaviour counter)
	{
		return counter.TotalOrderQuantity > 0;
	}

	void SendTrackingChangeEvent(int timeElapsed, int peopleServed, int cashEarned, bool fromLogin)
	{
		FastSimulationChangeEventMessage message = new FastSimulationChangeEventMessage(cashEarned, peopleServed, 
		                                                                                timeElapsed, fromLogin);
		ChangeEventController.Instance.AddChangeEvent(message);
	}
	
	/// <summary>
	/// Coins are granted here along with the dialog, and only for a positive amount.
	/// </summary>
	void ShowCashEarnedDialog(int cashEarned)
	{
		if (cashEarned > 0) {
			MessageViewController viewController = new MessageViewController("Congratulations!", 
             	"You earned " + cashEarned + " coins while you were away!", "MessageDialog");
			        MessageViewController.Present(viewController, ViewPresentation.Immediate);

			CurrencyManager.Instance.AddCurrency(cashEarned, CurrencyManager.CurrencyType.CASH);
		}
	}
	
	void RunFastSimulation(int timeElapsed, bool fromLogin)
	{
		if (timeElapsed <= 0) {
			return;
		}
			
		if (AppConstants.Instance.FastSimulationDisabled) {
			return;
		}
		
		if (disabled) {
			return;
		}
		
		SetupPathfinding();
	
		List<CounterCellBehaviour> nonemptyCounters = FetchNonemptyCounters();
		if (nonemptyCounters.Count <= 0) {
			return;
		}
		
		List<Cell> validTableCells = FetchValidTables();
		int numTables = validTableCells.Count;
		if (numTables <= 0) {
			return;
		}

		float distanceToTableAvg = FetchAverageDistanceToValidTables(validTableCells);
		
		// Keeps max above base so the rating range divided by below is never 0.
		float maxRating = AppConstants.Instance.MaxNPCHappinessRating;
		if (maxRating <= AppConstants.Instance.BaseNPCHappinessRating) {
			maxRating = AppConstants.Instance.BaseNPCHappinessRating + 1;
		}
		
		float baseSpawnFreq = AppConstants.Instance.BaseNPCSpawnFrequency;
		float maxSpawnFreq = AppConstants.Instance.MaxNPCSpawnFrequency;
		float currentRating = UserInfo.Instance.Happiness;
		float baseRating = AppConstants.Instance.BaseNPCHappinessRating;
		
		// Get how frequently the bots spawn based on the user's happiness score
		float botSpawnFrequency = baseSpawnFreq - ((baseSpawnFreq - maxSpawnFreq) * 
			(currentRating - baseRating) / (maxRating - baseRating));
		// This is a linear step between the base and max intervals: base 30, max 10, ratings 0 to
		// 100 and happiness 50 give 30 - 20*50/100 = 20. Happiness above 100 would push it below
		// 10, and 0 or less becomes 1.
		if (botSpawnFrequency <= 0) {
			botSpawnFrequency = 1;
		}
		
		// Calculate an estimation of the amount of time it takes each NPC to enter the board and be seated
		int eatingTime = AppConstants.Instance.AvatarEatingTime;
		float npcWaitTime = AppConstants.Instance.MaxAvatarWaitTime;
		float npcStepSpeed = AppConstants.Instance.AvatarStepSize * AppConstants.Instance.AvatarStepFrequency;
		// Walking time is average distance over step size times step frequency; adding wait and
		// eating time gives how long one customer holds a table.
		float npcTableTime = (distanceToTableAvg / npcStepSpeed);
		float npcTotalTimePerformingTask = npcTableTime + npcWaitTime + eatingTime;
		if (npcTotalTimePerformingTask <= 0) { // So we dont have any divisions by 0
			npcTotalTimePerformingTask = 1;
		}
		
		// Customers are limited by both arrivals and table turnover: elapsed 3600, spawn interval
		// 20, and 60 per customer at 4 tables gives min(180, 240) = 180.
		int numPeopleServed = (int)Math.Min(timeElapsed / botSpawnFrequency, 
			(timeElapsed / npcTotalTimePerformingTask) * numTables);
		
		if (AppConstants.Instance.FastSimulationMultiplier > 0f) {
			numPeopleServed = (int)(numPeopleServed * AppConstants.Instance.FastSimulationMultiplier);
		}

		// Integer division drops the remainder: 180 customers over 4 counters gives 45 each, and
		// fewer customers than counters serves nobody.
		int numToServe = numPeopleServed / nonemptyCounters.Count;
		if (numToServe <= 0) {
			return;
		}
		
		int leftoverPeopleServed = 0;
		int cashEarned = 0;
		
		// First pass: each counter serves up to its share and adds any shortfall to leftover; a
		// failed ServeFood adds neither cash nor leftover.
		foreach(CounterCellBehaviour counter in nonemptyCounters)
		{
			int numServing = Math.Min(numToServe, counter.TotalOrderQuantity);
			if (numServing == 0) {
				continue;
			}
			
			if (!CounterHasFood(counter)) {
				continue;
			}

			int salePrice = counter.IncomeFromServingQuantity(numServing);
			bool servedSuccess = counter.ServeFood(numServing);
			if (!servedSuccess) {
				continue;
			}
			
			leftoverPeopleServed += (numToServe - numServing);
			cashEarned += salePrice;
		}
		
		// Second pass hands leftover customers to counters that still have orders, in list order.
		// With shares of 45 and counters holding 10 and 100, the first pass serves 10 and 45 and
		// leaves 35. With the first counter's orders at 0, the second serves the 35.
		foreach(CounterCellBehaviour counter in nonemptyCounters)
		{
			if (leftoverPeopleServed <= 0) {
				break;
			}
			
			int numServing = Math.Min(leftoverPeopleServed, counter.TotalOrderQuantity);
			if (numServing == 0) {
				continue;
			}
			
			if (!CounterHasFood(counter)) {
				continue;
			}

			int salePrice = counter.IncomeFromServingQuantity(numServing);
			bool servedSuccess = counter.ServeFood(numServing);
			if (!servedSuccess) {
				continue;
			}
			
			cashEarned += salePrice;
			leftoverPeopleServed -= numServing;
		}
		
		// Reports the estimated customer count, not the number actually served.
		SendTrackingChangeEvent(timeElapsed, numPeopleServed, cashEarned, fromLogin);
		
		ShowCashEarnedDialog(cashEarned);
	}
}
