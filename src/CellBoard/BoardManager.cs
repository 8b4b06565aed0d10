/*
 * Builds the scene view of the shared board model: on start, and whenever the game context reports
 * a "Board" change, it recreates a container object, lays out the grid from the model's bounding
 * rect and instantiates one cell per model message. Load progress is reported through the progress
 * events as each cell's item loads, fails or is culled. Placement queries go to the grid, while
 * adding, moving, storing, selling and removing cells update both the grid and the SharedBoard
 * model, queue change events and raise the static board events. New cell ids build on the highest
 * id seen so far, so SetupCells must run before CreateCell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TypeReferences;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Items;
using Belsavel.Shop;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Initialization;

namespace Belsavel.CellBoard
{
	public class BoardManager : MonoBehaviour, ICellDataSource, ICellListener, IProgressNotifier
	{
		public delegate void CellCallback(Cell cell);
		public delegate void CellSetupCallback(List<Cell> cells);

		/// <summary>
		/// Initialised with empty delegates so they can be raised without a null check.
		/// </summary>
		public event Action<IProgressNotifier, float> ProgressUpdatedEvent = delegate { };
		public event Action<IProgressNotifier> ProgressCompleteEvent = delegate { };

		// the object to use for instantiating cells
		public GameObject cellPrefab;

		// default cell message type, can be overidden
		[ClassImplements(typeof(ICellMessage))]
		public ClassTypeReference cellMessageType;

		// the gameobject that wraps all cells added to the board
		GameObject _boardView;
	
		//used to assign new cells ids
		ulong _highestCellId = 0;

		/// <summary>
		/// Set in Awake, so it refers to whichever manager awoke last.
		/// </summary>
		public static BoardManager Instance = null;

		public Grid grid;

		/// <summary>
		/// SetupCells sets this to the model's cell count and resets the loaded count; when the two
		/// match, ProgressCompleteEvent fires.
		/// </summary>
		int _totalCellsToLoad;
		int _totalCellsLoaded;

		/// <summary>
		/// Static, so subscribers hear about cells from any manager and stay subscribed across
		/// ReloadData.
		/// </summary>
		public static event CellCallback OnCellAddedToBoard = delegate { };
		public static event CellCallback OnCellRemovedFromBoard = delegate { };
		public static event CellSetupCallback OnInitialCellsAddedToBoard = delegate { };
		public static event CellCallback OnCellTransformChanged = delegate { };

		/// <summary>
		/// Nothing is cached; each access reads the SharedBoard singleton.
		/// </summary>
		[SerializeField]
		public SharedBoard Model {
			get {
				return Singleton<SharedBoard>.Instance;
			}
		}
		
		/// <summary>
		/// A missing prefab is replaced by an empty named object so later Instantiate calls still
		/// have something to clone.
		/// </summary>
		void Awake() {
			BoardCellFactory.Instance = new BoardCellFactory(this);

			Instance = this;
			
			//show a missing cell
			if( cellPrefab == null) {
				cellPrefab = new GameObject("ERROR_CELL_NOT_FOUND");
			}

			if(grid == null)
				grid = gameObject.GetOrAddComponent<Grid>();
		}
		
		/// <summary>
		/// Handlers are subscribed before the first load and removed in OnDestroy so the static
		/// events stop calling into a destroyed manager.
		/// </summary>
		void Start() {
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
			BoardExpansionFeatureModel.OnExpansionAdded += HandleOnExpansionAdded;
			ReloadData();
		}

		void OnDestroy() {
			GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
			BoardExpansionFeatureModel.OnExpansionAdded -= HandleOnExpansionAdded;
		}
		
		/// <summary>
		/// Destroying the old container also destroys every cell instantiated under it. The grid
		/// must be set up before the cells, because SetupCells registers each cell with the grid.
		/// </summary>
		public void ReloadData() {
			//we re-use the same board for every individual player's board
			//this allows us to only keep a single parent board
			if(_boardView != null) {
				Destroy(_boardView);
			}
			_boardView = new GameObject(Model.Description);
			_boardView.transform.parent = transform;
			
			transform.position = Model.Position;
			
			SetupGrid();
			SetupCells();
		}

		void SetupGrid() {
			grid.SetupWithBoundingRect(Model.BoundingRect);
		}

		void SetupCells() {
			// With no cell list there are no item callbacks to wait for, so full progress and
			// completion are reported at once.
			if( Model.Cells == null ) {
				ProgressUpdatedEvent(this, 1); ProgressCompleteEvent(this);
				return;
			}
			
			_highestCellId = 0;

			_totalCellsToLoad = Model.Cells.Count;
			_totalCellsLoaded = 0;

			List<Cell> cells = new List<Cell>();
			
			foreach(ICellMessage cellMessage in Model.Cells) {
				GameObject gameObject_ = InstantiateBoardElement(cellPrefab);
				Cell cell = gameObject_.GetComponent<Cell>();

				// Listeners go on before InitWithMessage so an item event raised during
				// initialisation is still counted.
				AttachCellItemListeners(cell);

				cell.InitWithMessage(cellMessage, this, this);
				
				// if we find cells with an id greater than the current max, update max
				ulong cellId = cellMessage.BaseCell.cellId;
				// Tracks the largest id loaded; for ids 3, 7 and 5 it ends at 7, and the next
				// created cell gets 8.
				if(cellId > _highestCellId) {
					_highestCellId = cellId;
				}
				cells.Add(cell);

				grid.ObjectPlacedOnGrid(cell);
			}

			OnInitialCellsAddedToBoard(cells);
			// An empty list gets no item callbacks, so completion is reported here; otherwise
			// UpdateItemLoadProgress reports it.
			if(_totalCellsToLoad == 0) { ProgressUpdatedEvent(this, 1); ProgressCompleteEvent(this); }
		}

		/// <summary>
		/// Failure, culling and success all count as one finished cell; the listeners are then
		/// removed so that cell is never counted twice.
		/// </summary>
		void HandleCellItemLoadFailed(Cell sender) {
			UpdateItemLoadProgress();

			RemoveCellItemListeners(sender);
		}

		void HandleCellItemCulled(Cell sender) {
			UpdateItemLoadProgress();

			RemoveCellItemListeners(sender);
		}

		void HandleCellItemLoaded(Cell sender) {
			UpdateItemLoadProgress();
			
			RemoveCellItemListeners(sender);
		}

		/// <summary>
		/// Progress is the finished fraction, e.g. 3 of 4 cells gives 0.75, and the fourth call
		/// gives 1 and raises completion.
		/// </summary>
		void UpdateItemLoadProgress() {
			_totalCellsLoaded++;

			float progress = (float)_totalCellsLoaded / _totalCellsToLoad;

			ProgressUpdatedEvent(this, progress);

			if(_totalCellsLoaded == _totalCellsToLoad) {
				ProgressCompleteEvent(this);
			}
		}

		void AttachCellItemListeners(Cell cell) {
			cell.CellItemLoaded += HandleCellItemLoaded;
			cell.CellItemLoadFailed += HandleCellItemLoadFailed;
			cell.CellItemCulled += HandleCellItemCulled;
		}

		void RemoveCellItemListeners(Cell cell) {
			cell.CellItemLoaded -= HandleCellItemLoaded;
			cell.CellItemLoadFailed -= HandleCellItemLoadFailed;
			cell.CellItemCulled -= HandleCellItemCulled;
		}

		/// <summary>
		/// Parenting under the container lets ReloadData remove the element with the board;
		/// ReloadData must have created the container first.
		/// </summary>
		GameObject InstantiateBoardElement(GameObject prefab) {
			GameObject gameObject_ = GameObject.Instantiate(prefab);
			gameObject_.transform.parent = _boardView.transform;
			return gameObject_;
		}
		
		/// <summary>
		/// Any update that leaves out the "Board" key is ignored.
		/// </summary>
		public void HandleGameContextUpdated(Dictionary<string,object> keysUpdated) {
			if(!keysUpdated.ContainsKey("Board")) {
				return;
			}
			
			ReloadData();
		}

		/// <summary>
		/// The grid grows to the model's current bounding rect; existing cells are not rebuilt.
		/// </summary>
		public void HandleOnExpansionAdded(int expansionId) {
			grid.ExpandWithBoundingRect(Model.BoundingRect);
		}

		public bool IsCellPlacementValid(Cell cell) {
			return grid.IsObjectPlacementValid(cell);
		}
		
		public Vector3 GetCellPositionInModelSpace(Cell cell) {
			return grid.GetObjectPositionInGrid(cell);
		}

		/// <summary>
		/// Sweeps a sphere whose radius is half a slot diagonal (about 0.707 for a slot size of 1)
		/// upward from just below the cell's position across its position, on the cell layer only.
		/// Hits lacking a Cell, or that IsAdjacentToCell rejects, are dropped; the cell itself is
		/// kept only if that check accepts it.
		/// </summary>
		public Cell[] GetCellsAdjacentToCell(Cell cell) {
			float slotRadius = Mathf.Sqrt(2) * grid.SlotSize * 0.5f;
			float slotRadiusWithCushion = slotRadius + 0.01f;
			Vector3 o = cell.CellInfo.BaseCell.Position + Vector3.down * slotRadiusWithCushion;
			Ray up = new Ray(o, Vector3.up);
			RaycastHit[] hits = Physics.SphereCastAll(up, slotRadius, slotRadiusWithCushion, (int)LayerMaskExtensions.NamesToMask(new string[] { Cell.kCellLayerName }));
			if(hits.Length == 0) {
				return new Cell[0];
			}

			List<Cell> adjCells = new List<Cell>();

			foreach(var hit in hits) {
				var go = hit.collider.gameObject;
				var c = go.GetComponent<Cell>();
				if(c == null || !cell.IsAdjacentToCell(c)) {
					continue;
				}
				adjCells.Add(c);
			}

			return adjCells.ToArray();
		}

		public bool IsAlreadyPurchasedCell(Cell cell) {
			return Model.IsAlreadyPurchasedCell(cell.CellId);
		}

		/// <summary>
		/// The model is updated before the grid and the event, so listeners see the new position in
		/// the model.
		/// </summary>
		public void CellMovedToPosition(Cell cell, Vector3 position, Quaternion rotation) {
			Model.SetCellPosition(cell.CellInfo.BaseCell.cellId, position, rotation);

			grid.ObjectPlacedOnGrid(cell);

			OnCellTransformChanged(cell);
		}
		
		/// <summary>
		/// The cell leaves the board only if the model accepts storing it.
		/// </summary>
		public bool StoreCell(Cell cell) {
			if(Model.StoreCell(cell.CellId)) {
				RemoveCell(cell);
				return true;
			}
			else {
				return false;
			}
		}
		
		/// <summary>
		/// Every check comes before any side effect, so a false return changes nothing. On success
		/// the item's selling price is added as cash, a sell change event is queued and the cell is
		/// removed.
		/// </summary>
		public bool SellCell(Cell cell) {
			if(!cell.CanSellEditableItem()) {
				return false;
			}

			CellBoardItemList cellBoardItemList = Singleton<CellBoardItemList>.Instance;
			if(!cellBoardItemList.ContainsKey(cell.item.ItemId)) {
				return false;
			}
			ICellBoardItemMessage cellBoardItemMessage = cellBoardItemList[cell.item.ItemId];
			Singleton<CurrencyManager>.Instance.AddCurrency(cellBoardItemMessage.CellBoardItem.sellingPrice, CurrencyManager.CurrencyType.CASH);

			var sellCellEv = new SellCellChangeEventMessage(cell.CellId);
			Singleton<ChangeEventController>.Instance.AddChangeEvent(sellCellEv);

			RemoveCell(cell);

			return true;
		}

		/// <summary>
		/// Fails for a null cell, an item unknown to ItemList or an item missing from
		/// CellBoardItemList. Otherwise a stored copy is enough even if the user can't afford it.
		/// Grid placement is not checked here.
		/// </summary>
		public bool CanAddCell(Cell cell) {
			if(cell == null) {
				return false;
			}

			var itemList = Singleton<ItemList>.Instance;
			var item = itemList.LoadById(cell.item.ItemId);

			if(item == null) {
				return false;
			}

			var cellBoardItemList = Singleton<CellBoardItemList>.Instance;
			if(!cellBoardItemList.ContainsKey(cell.item.ItemId)) {
				return false;
			}
			var cellBoardItemMessage = cellBoardItemList[cell.item.ItemId];

			bool canAfford = Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(cellBoardItemMessage.CellBoardItem);
			if(!BoardStorageManager.Instance.HasItem(cell.item.ItemId) && !canAfford) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts at the category point and, each round, tries the base, then +X, +Z, +X+Z, -X, -Z
		/// and -X-Z from it, stopping at the first valid placement. If none is valid, the -X-Z
		/// point becomes the new base, so from (5,0,5) the next round starts at (4,0,4). The walk
		/// ends once the base leaves the grid bounds, and the cell keeps the last position it was
		/// given, which may not be valid.
		/// </summary>
		public Cell RecommendedPointForNewItem(Cell cell) {

			Vector3 firstAttributedPosition = RecommendedPointForCategoryItem(cell);

			Vector3 incrementX = new Vector3(1, 0, 0);
			Vector3 incrementZ = new Vector3(0, 0, 1);
			Vector3 incrementXInvert = new Vector3(-1, 0, 0);
			Vector3 incrementZInvert = new Vector3(0, 0, -1);

			Vector3 currentTestPosition = firstAttributedPosition;

			while(!(currentTestPosition.x >= this.grid.bounds.width || 
			      currentTestPosition.z >= this.grid.bounds.height || 
			      currentTestPosition.x < 0 || 
			      currentTestPosition.z < 0)) {

				cell.UpdatePosition(currentTestPosition, cell.transform.rotation);
				
				if(IsCellPlacementValid(cell)) {
					break;
				}

				currentTestPosition = firstAttributedPosition + incrementX;
				cell.UpdatePosition(currentTestPosition, cell.transform.rotation);
				
				if(IsCellPlacementValid(cell)) {
					break;
				}
				
				currentTestPosition = firstAttributedPosition + incrementZ;
				cell.UpdatePosition(currentTestPosition, cell.transform.rotation);
				
				if(IsCellPlacementValid(cell)) {
					break;
				}
				
				currentTestPosition = firstAttributedPosition + incrementX + incrementZ;
				cell.UpdatePosition(currentTestPosition, cell.transform.rotation);
				
				if(IsCellPlacementValid(cell)) {
					break;
				}
				
				currentTestPosition = firstAttributedPosition + incrementXInvert;
				cell.UpdatePosition(currentTestPosition, cell.transform.rotation);
				
				if(IsCellPlacementValid(cell)) {
					break;
				}
				
				currentTestPosition = firstAttributedPosition + incrementZInvert;
				cell.UpdatePosition(currentTestPosition, cell.transform.rotation);
				
				if(IsCellPlacementValid(cell)) {
					break;
				}
				
				currentTestPosition = firstAttributedPosition + incrementXInvert + incrementZInvert;
				cell.UpdatePosition(currentTestPosition, cell.transform.rotation);
				
				if(IsCellPlacementValid(cell)) {
					break;
				}

				firstAttributedPosition = currentTestPosition;
			}
			
			return cell;
		}

		/// <summary>
		/// The target is the grid centre rounded, e.g. width 10 and height 8 give (5,0,4). The
		/// position returned is that of the same-category cell nearest the target (the first found
		/// wins a tie), or the centre if none exist.
		/// </summary>
		public Vector3 RecommendedPointForCategoryItem(Cell cell) {

			Vector3 positionTarget = new Vector3(Mathf.Round(this.grid.bounds.width/2) , 0 , Mathf.Round(this.grid.bounds.height/2));

			var categorizedCells = Singleton<SharedBoard>.Instance.GetCellsWithItemCategory(cell.item.Category, 0);

			ICellMessage candidateCell = null;
			float candidateMeasurement = 0;

			if(categorizedCells != null) {
				foreach(ICellMessage c in categorizedCells) {

					Vector3 positionCandidate = c.BaseCell.Position;

					float dist = Vector3.Distance(positionCandidate , positionTarget);

					if(candidateCell == null || dist < candidateMeasurement) {
						candidateCell = c;
						candidateMeasurement = dist;
					}
				}
			}

			if(candidateCell != null) {
				return candidateCell.BaseCell.Position;
			}

			return positionTarget;
		}

		/// <summary>
		/// The item id goes into the static GroundEditMode.tileId before the handler, added if
		/// missing, enters the mode.
		/// </summary>
		public void EnterGroundEditMode(int itemId) {
			var groundEditMode = gameObject.GetOrAddComponent<GroundEditModeHandler>();
			GroundEditMode.tileId = itemId;
			groundEditMode.EnterGroundEditMode();
		}
		
		/// <summary>
		/// The cell is made at the origin, moved to a recommended point and handed to the callback;
		/// it is not yet in the model or grid until AddCell. The callback is skipped if no cell was
		/// created.
		/// </summary>
		public void CreateCell(int itemId, Action<Cell> creationCallback) {
			Cell cell = CreateCell(itemId, new Vector3(0,0,0), Quaternion.Euler(0,0,0));
			if(cell != null) {

				RecommendedPointForNewItem(cell);

				creationCallback(cell);
			}
		}
		
		/// <summary>
		/// Returns null when no message type is set. The id is _highestCellId + 1, but
		/// _highestCellId itself only advances in AddCell.
		/// </summary>
		Cell CreateCell(int itemId, Vector3 position, Quaternion rotation) {
            if(cellMessageType == null)
                return null;  // can't create cell without specifying type of ICellMessage to use.

			ICellMessage cellMessage = (ICellMessage)System.Activator.CreateInstance(cellMessageType.Type);
			GameObject gameObject_ = InstantiateBoardElement(cellPrefab);
			Cell cell = gameObject_.GetComponent<Cell>();
			cellMessage.BaseCell.cellId = _highestCellId+1;
			cellMessage.BaseCell.Position = position;
			cellMessage.BaseCell.Rotation = rotation;
			cellMessage.BaseCell.itemId = itemId;
			cell.InitWithMessage(cellMessage, this, this);
			
			return cell;
		}
		
		/// <summary>
		/// The grid position is converted to server space and x and z are rounded, e.g. 3.6 becomes
		/// 4. A stored item is unstored with no charge; otherwise an add event is queued, currency
		/// is spent and the purchase is recorded. GainItemEvent fires only for a purchase of a cell
		/// not under construction, while PlaceItemEvent always fires.
		/// </summary>
		public bool AddCell(Cell cell) {
			if(!CanAddCell(cell)) {
				return false;
			}
			
			Vector3 gridPosition = GetCellPositionInModelSpace(cell);
			Vector3 serverPosition = gridPosition.ClientToServerVector();
			int rotation = cell.transform.localRotation.ClientToServerRotation();

			bool changeEventCreated = false;

			Model.AddCell(cell.CellInfo);
			grid.ObjectPlacedOnGrid(cell);
			if(cell.CellId > _highestCellId) {
				_highestCellId = cell.CellId;
			}
			
			if(BoardStorageManager.Instance.HasItem(cell.item.ItemId)) {
				UnstoreCellChangeEventMessage unstoreCellEv = new UnstoreCellChangeEventMessage(cell.CellId, Mathf.RoundToInt(serverPosition.x), Mathf.RoundToInt(serverPosition.z), rotation, cell.item.ItemId);
				Singleton<ChangeEventController>.Instance.AddChangeEvent(unstoreCellEv);
				BoardStorageManager.Instance.UnstoreItem(cell.item.ItemId);
			}
			else {
				// Log out the add event.
				AddCellChangeEventMessage addCellEv = new AddCellChangeEventMessage(cell.CellId, Mathf.RoundToInt(serverPosition.x), Mathf.RoundToInt(serverPosition.z), rotation, cell.item.ItemId);
				Singleton<ChangeEventController>.Instance.AddChangeEvent(addCellEv);

				// Remove the currency.
				CellBoardItemList cellBoardItemList = Singleton<CellBoardItemList>.Instance;
				ICellBoardItemMessage cellBoardItemMessage = cellBoardItemList[cell.item.ItemId];
				Singleton<CurrencyManager>.Instance.SpendCurrency(cellBoardItemMessage.CellBoardItem);
				
				//remember that this was purchased
				Model.AddPurchasedItem(cell.item.ItemId);

				changeEventCreated = true;
			}
			
			cell.RefreshCellItem(false);
			
			OnCellAddedToBoard(cell);

			// Only fire a GainItemEvent if it's not under construction.
			if(changeEventCreated && !cell.IsUnderConstruction()) {
				EventManager.BroadcastEvent(new GainItemEvent(cell.item.ItemId, 1));
			}
			EventManager.BroadcastEvent(new PlaceItemEvent(cell.item.ItemId));
			
			return true;
		}
		
		/// <summary>
		/// The grid is cleared and listeners are told before the model drops the cell, so handlers
		/// can still find it in the model. The GameObject itself is not destroyed here.
		/// </summary>
		public void RemoveCell(Cell cell) {
			this.grid.ObjectRemovedFromGrid(cell);
			
            OnCellRemovedFromBoard(cell);
			Model.RemoveCell(cell.CellId);
		}
	}
}
