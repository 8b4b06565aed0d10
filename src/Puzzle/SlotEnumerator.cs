/*
 * Walks a 2D slot array in column order, running y from 0 to height minus 1 for each x. For a 2×3
 * array the order is (0,0), (0,1), (0,2), (1,0), (1,1), (1,2), and then MoveNext returns false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Belsavel.Puzzle{
	/// <summary>
	/// A general enumerator for our boards. Enumerates from left to right,
	/// top to bottom.
	/// </summary>
	public class SlotEnumerator<T> : IEnumerator where T : ITileSlot {
		ITileSlot[,] _slots;

		public SlotEnumerator(ITileSlot[,] slots) {
			_slots = slots;
            _height = _slots.GetLength(1);
            _width = _slots.GetLength(0);
			Reset();
		}

		int _xPosition;
		int _yPosition;
        int _height;
        int _width;

		#region IEnumerator implementation

		object IEnumerator.Current {
			get { return Current; }
		}

		public bool MoveNext()
		{
            _yPosition += 1;
            
            if (_yPosition == _height) {
                _yPosition = 0;
                _xPosition += 1;
            }

			return (_xPosition < _width && _yPosition < _height);
		}

		public void Reset()
		{
			_xPosition = 0;
			// Starting at -1 makes the first MoveNext land on (0,0); Current is valid only after
			// MoveNext returns true.
			_yPosition = -1;
		}

		public T Current
		{
			get { return (T)_slots[_xPosition,_yPosition]; }
		}

		#endregion
	}
}
