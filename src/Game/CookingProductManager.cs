/*
 * Keeps the list of live counter cells and answers lookups over it. Each CounterCellBehaviour
 * registers itself in Awake and keeps the returned IDisposable, whose Dispose in OnDestroy removes
 * it again. Lookups walk the list in registration order and return the first counter that matches.
 */
using UnityEngine;

using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;

using System;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class CookingProductManager : Singleton<CookingProductManager>
    {
        /// <summary>
        /// Handle returned by RegisterCounter; it shares the manager's list, so disposing it edits
        /// that list directly.
        /// </summary>
        private class CounterUnsubscriber : IDisposable
        {
            List<CounterCellBehaviour> _counters;
            CounterCellBehaviour       _counter;

            public CounterUnsubscriber(List<CounterCellBehaviour> counters, CounterCellBehaviour counter)
            {
                _counters = counters;
                _counter  = counter;
            }

            public void Dispose()
            {
				if(_counters == null)
				{
					return;
				}
                // List.Remove drops only the first matching entry and is a no-op if it is missing,
                // so a second Dispose does nothing.
                _counters.Remove(_counter);
            }
        }

        List<CounterCellBehaviour> _counters = new List<CounterCellBehaviour>();

        /// <summary>
        /// Returns the first counter that is empty or already holds this food id, or null if none
        /// qualifies.
        /// </summary>
        public CounterCellBehaviour NextAvalableCounter(int foodItemId)
        {
            foreach (var counter in _counters)
            {
                if (counter.CanCollectFood(foodItemId))
                {
                    return counter;
                }
            }

            return null;
        }

        public CounterCellBehaviour NextCounterWithFood()
        {
            foreach (var counter in _counters)
            {
                // A quantity of 1 means at least one serving is queued.
                if (counter.CanServeFood(1))
                {
                    return counter;
                }
            }

            return null;
        }

        public List<CounterCellBehaviour> CountersWithFood()
        {
            var countersWithFood = new List<CounterCellBehaviour>();

            foreach(var counter in _counters)
            {
                // Unlike NextCounterWithFood, this also requires a nonzero food id; the result is
                // a new list, so callers may change it freely.
                if (counter.SecondaryItemId > 0 && counter.TotalOrderQuantity > 0)
                {
                    countersWithFood.Add(counter);
                }
            }

            return countersWithFood;
        }

        public IDisposable RegisterCounter(CounterCellBehaviour counterBehaviour)
        {
            _counters.Add(counterBehaviour);

            // Registering the same counter twice adds it twice, and each handle then removes only
            // one of the entries.
            return new CounterUnsubscriber(_counters, counterBehaviour);
        }
    }
}
