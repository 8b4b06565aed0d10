using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using Belsavel.Core;
using Belsavel.Levels;
using UnityEngine;

namespace Belsavel.Puzzle{
	/// <summary>
	/// The main container for gameplay a puzzle game.
	/// Contains a list of slots with tiles.
	/// </summary>
	public abstract class PuzzleBoard : MonoBehaviour, IPuzzleBoard {
		
		[SerializeField] private int _width;
		[SerializeField] private int _height;

		protected ITileSlot[,] _slots;

		/// <summary>
		/// The offset of a UI tile. This is the approximate center of the middle UI element in our scale.
		/// </summary>
		protected static Vector2 _worldOffset;
		
		#region IPuzzleBoard Accessing internal variables
		public int Width {
			get { return _width; }
			set { _width = value; }
		}
		public int Height {
			get { return _height; }
			set { _height = value; }
		}

		/// <summary>
		/// A System for seeding the board for a level. Also keeps track of any collectible tiles if we exceed the number of possible matches within a set.
		/// </summary>
		/// <value>The board initializer.</value>
		public IBoardInitializer BoardInitializer {get; set;}

		/// <summary>
		/// A System for selecting the next target of a shuffling board. Considers weighting among other things.
		/// </summary>
		/// <value>The tile picker.</value>
		public ITilePicker TilePicker {get; set;}
		
		/// <summary>
		/// A System for finding matches in our game. Can also return info about proposed z-Axis. 
		/// </summary>
		/// <value>The match finder.</value>
		public IMatchFinder MatchFinder {get; set;}

		/// <summary>
		/// The tile slot factory. A manager of all the slots on a board.
		/// </summary>
		/// <value>The tile slot factory.</value>
		public ITileSlotFactory SlotFactory {get; set;}

		/// <summary>
		/// The tile factory. For each tile in a slot, responsible for creating an actual tile game object.
		/// </summary>
		/// <value>The tile factory.</value>
		public ITileFactory TileFactory {get; set;}
		
		/// <summary>
		/// A system for checking if a move is valid. This system should have some awareness of the match finder and tile picker, or any of a number of tweaks we may make to the board
		/// to support technical personnel.
		/// </summary>
		/// <value>The move validator.</value>
		private IMoveValidator MoveValidator { get; set;}

		protected ITileSlot[,] Slots {
			get {
				if (_slots == null) {
					// Slots are made lazily on first access, so SlotFactory and Width/Height must
					// be set first. Changing Width or Height later does not rebuild the array.
					_slots = new ITileSlot[Width, Height];
					for(int x=0; x < Width; x++) {
						for(int y=0; y < Height; y++) {
							// allow things to be overridden later
							_slots[x,y] = SlotFactory.MakeTileSlot(WorldPositionFromGamePosition(x, y), x, y);
						}
					}
				}
				return _slots;
			}
		}
		#endregion

		#region Setup Methods

		/// <summary>
		/// Initialize the specified boardInitializer_, tilePicker_, ruleChecker_ and slotFactory_.
		/// </summary>
		/// <param name="boardInitializer_">Board initializer.</param>
		/// <param name="tilePicker_">Tile picker.</param>
		/// <param name="matchFinder_">Match finder.</param>
		/// <param name="moveValidator_">Move validator.</param>
		/// <param name="slotFactory_">Slot factory.</param>
		/// <param name="tileFactory_">Tile factory.</param>
		/// <param name="worldOffset_">World offset.</param>
		public void Initialize(
			IBoardInitializer boardInitializer_, 
			ITilePicker tilePicker_, 
			IMatchFinder matchFinder_,
			IMoveValidator moveValidator_,
			ITileSlotFactory slotFactory_, 
			ITileFactory tileFactory_,
			Vector2 worldOffset_){
			BoardInitializer = boardInitializer_;
			TilePicker = tilePicker_;
			MatchFinder = matchFinder_;
			MoveValidator = moveValidator_;
			SlotFactory = slotFactory_;
			TileFactory = tileFactory_;
			// The offset is static, so it is shared by every board and the last Initialize call
			// wins.
			_worldOffset = worldOffset_;
		}

		/// <summary>
		/// SetupForLevel requires the passed in generic type. 
		/// This object will have been previously stuffed into the level structure when the level was first created.
		/// </summary>
		/// <param name="levelData">Level data.</param>
		public abstract void SetupForLevel(ILevelDataMessage levelData);

		#endregion

		#region Slot Accessing Methods

		public T SlotAtPosition<T>(float x, float y) where T : ITileSlot {
			// Casting to int truncates toward zero, so -0.5 becomes 0 and passes the bounds check.
			return SlotAtPosition<T>((int)x, (int)y);
		}

		public T SlotAtPosition<T>(int x, int y) where T: ITileSlot {
			// Out-of-range positions return default(T), which is null for reference types; callers
			// rely on this for edge checks.
			if (x < 0 || x >= Width || y < 0 || y >= Height) {
				return default(T);
			}
            // The cast throws if the slot at this position is not of type T.
            return (T)Slots[x, y];
		}

		#endregion

		/// <summary>
        /// Returns the tile added to the slot.
		/// </summary>
		/// <param name="x"></param> x position on board
		/// <param name="y"></param> y position on board
        /// <param name="message"></param> the tile to add
		/// <returns></returns>
		public ITile AddTileAtSlot(int x, int y, ProtobufMessage message) {
            return AddTileAtSlot(SlotAtPosition<ITileSlot>(x, y), message);
		}

		/// <summary>
		/// Adds the tile to a given slot. Also takes care of the registering the new tile in the TileFactory.
		/// </summary>
		/// <returns>The tile at slot.</returns>
		/// <param name="slot">Slot.</param>
		/// <param name="message">Message.</param>
		public ITile AddTileAtSlot(ITileSlot slot, ProtobufMessage message) {
			return TileFactory.MakeTileForSlot(message, slot);
		}
		
		/// <summary>
		/// Adds a falling tile to a slot. The position needs to be passed in to compensate for any offscreen tile optimizations.
		/// </summary>
		/// <returns>The tile.</returns>
		/// <param name="slot">Slot.</param>
		/// <param name="position">Position.</param>
		/// <param name="message">Message.</param>
		public ITile AddFallingTile(ITileSlot slot, Vector3 position, ProtobufMessage message){
			return TileFactory.MakeFallingTileForSlot(message, slot, position, this);
		}
		/// <summary>
		/// Used to translate where a slot should be put based on current slot position.
		/// </summary>
		/// <returns>The position from game position.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public Vector3 WorldPositionFromGamePosition(int x, int y) {
            return WorldPositionFromGamePosition(x, y, Height);
		}

        /// <summary>
        /// Returns the relative world position of a tile given a board height and an x and y coordinate.
        /// </summary>
        /// <returns>The position from game position.</returns>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="height">The height.</param>
        public static Vector3 WorldPositionFromGamePosition(int x, int y, int height) {
            // Y is flipped so row 0 ends up at the top in world space. E.g. height 8, y 0 gives 8
            // plus the offset.
            return new Vector3(x + _worldOffset.x, height - y + _worldOffset.y, 0.0f);
        }

		#region Enumerator Methods

		public SlotEnumerator<T> SlotEnumerator<T>() where T : ITileSlot {
			return new Belsavel.Puzzle.SlotEnumerator<T>(Slots);
		}

		public SlotWithTileEnumerator<T> SlotWithTileEnumerator<T>() where T : ITileSlot{
			return new Belsavel.Puzzle.SlotWithTileEnumerator<T>(Slots);
		}
		#endregion

		#region ISlotFetcher Implementation
		public List<ITileSlot> NeighborsForSlot(ITileSlot slot) {
			List<ITileSlot> retVal = new List<ITileSlot>();
			
			// The four orthogonal neighbours: left, right, up, down.
			int[] nXDeltas = { -1, 1, 0, 0 };
			int[] nYDeltas = { 0, 0, -1, 1 };
			
			for (int i=0; i < nXDeltas.Length; i++) {
				ITileSlot newSlot = SlotAtPosition<ITileSlot>(slot.X + nXDeltas[i], slot.Y + nYDeltas[i]);
				
				if (newSlot == null) {
					continue;
				}
				
				retVal.Add(newSlot);
			}
			
			return retVal;
		}

		public List<ITileSlot> SlotsInRow(int row) {
			List<ITileSlot> retVal = new List<ITileSlot>();
			
			for (int x=0; x < Width; x++) {
				ITileSlot newSlot = SlotAtPosition<ITileSlot>(x, row);
				if (newSlot == null) {
					// Stops at the first missing slot, so a gap cuts the row short.
					break;
				}
				
				retVal.Add(newSlot);
			}
			return retVal;
		}

		public List<ITileSlot> SlotsInColumn(int column) {
			List<ITileSlot> retVal = new List<ITileSlot>();
			
			for (int y=0; y < Height; y++) {
				ITileSlot newSlot = SlotAtPosition<ITileSlot>(column, y);
				if (newSlot == null) {
					break;
				}
				
				retVal.Add(newSlot);
			}
			return retVal;
		}

		#endregion

        #region IMoveValidator Implementation
		public bool IsValidMove(params ITileSlot[] slots) {
			return MoveValidator.IsValidMove(this, slots);
		}
		#endregion
	}
}
