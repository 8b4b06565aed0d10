// The start's finger on the world: taps and drags on the board's objects as on the device (the engine's touches for the
// frame, and the pointer events the event system sends to the object under the finger), and the list of the board's cells.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.InputHandling;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
	public static class Fingers
	{
		/// <summary>Frames a finger moves over in a drag.</summary>
		const int DragFrames = 4;

		/// <summary>Game time after a finger lifts before the next touch (the game ignores a touch within 0.2 s of the last).</summary>
		const float SettleSeconds = 0.25f;

		/// <summary>
		/// The object a name means: "cell:ID" (and "cell:ID/PATH" below it) for a cell of the board, since cells keep their
		/// prefab's name; otherwise a path of names from a root, as tree shows it.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (!name.StartsWith("cell:")) return Screen.Find(name).gameObject;
			string[] parts = name.Substring(5).Split(new[] { '/' }, 2);
			Cell cell = CellRegistry.Instance.GetCellById(ulong.Parse(parts[0], CultureInfo.InvariantCulture));
			if (cell == null) throw new ArgumentException("No cell " + parts[0]);
			if (parts.Length == 1) return cell.gameObject;
			Transform below = cell.transform.Find(parts[1]);
			if (below == null || !below.gameObject.activeInHierarchy) throw new ArgumentException("No active object at " + name);
			return below.gameObject;
		}

		/// <summary>A finger down on the object where the main camera shows it, and up again a frame later.</summary>
		public static void Tap(Session session, string name)
		{
			GameObject target = Find(name);
			Camera camera = MainCamera();
			Vector2 point = RectTransformUtility.WorldToScreenPoint(camera, target.transform.position);
			var data = new PointerEventData { position = point, pressEventCamera = camera };
			Input.SimulateTouches(new UnityEngine.Touch { position = point, phase = TouchPhase.Began });
			Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			session.Frames(1);
			Input.SimulateTouches(new UnityEngine.Touch { position = point, phase = TouchPhase.Ended });
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			session.Frames(1);
			session.Wait(SettleSeconds);
		}

		/// <summary>A finger down on the object, moved over a few frames to the board slot (x, z), and lifted there.</summary>
		public static void Drag(Session session, string name, float x, float z)
		{
			GameObject target = Find(name);
			Camera camera = MainCamera();
			Transform board = UnityEngine.Object.FindObjectOfType<BoardManager>().transform;
			Vector2 from = RectTransformUtility.WorldToScreenPoint(camera, target.transform.position);
			Vector2 to = RectTransformUtility.WorldToScreenPoint(camera, board.TransformPoint(new Vector3(x, 0, z)));
			var data = new PointerEventData { position = from, pressEventCamera = camera };
			Input.SimulateTouches(new UnityEngine.Touch { position = from, phase = TouchPhase.Began });
			Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			session.Frames(1);
			Vector2 last = from;
			for (int i = 1; i <= DragFrames; i++)
			{
				Vector2 point = from + (to - from) * ((float)i / DragFrames);
				Input.SimulateTouches(new UnityEngine.Touch { position = point, deltaPosition = point - last, phase = TouchPhase.Moved });
				data.position = point;
				if (i == 1)
				{
					data.dragging = true;
					Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
				}
				Send<IDragHandler>(target, h => h.OnDrag(data));
				session.Frames(1);
				last = point;
			}
			Input.SimulateTouches(new UnityEngine.Touch { position = to, phase = TouchPhase.Ended });
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			session.Frames(1);
			session.Wait(SettleSeconds);
		}

		/// <summary>Prints the board's cells: id, item, slot, turn, whether placed, built state, selection and call-to-action bubble.</summary>
		public static void Cells(TextWriter output)
		{
			foreach (Cell cell in CellRegistry.Instance.Cells.Where(c => c != null).OrderBy(c => c.CellId))
			{
				CellMessage info = cell.CellInfo.BaseCell;
				string itemName = cell.item.ItemInfo != null ? cell.item.Name : "unknown item";
				string line = "cell " + cell.CellId + " item " + cell.ItemId + " (" + itemName + ") at " + info.ServerX + "," + info.ServerZ
					+ " turned " + info.Rotation.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture);
				bool placed = BoardManager.Instance != null && BoardManager.Instance.IsAlreadyPurchasedCell(cell);
				line += placed ? ", placed" : ", not placed";
				var appCell = cell as AppCell;
				if (cell.IsUnderConstruction()) line += ", under construction";
				else if (cell.IsBeingBuilt()) line += ", being built";
				else if (appCell != null && appCell.NeedsTap) line += ", ready to finish";
				else line += ", built";
				if (SelectionManager.Instance.IsSelected(cell.gameObject)) line += ", selected";
				Transform cta = cell.transform.Find("CTA");
				if (cta != null && cta.childCount > 0 && cta.GetChild(0).gameObject.activeInHierarchy) line += ", bubble " + cta.GetChild(0).name;
				output.WriteLine(line);
			}
		}

		static Camera MainCamera()
		{
			Camera camera = Camera.main;
			if (camera == null) throw new ArgumentException("There is no main camera in this scene");
			return camera;
		}

		/// <summary>Sends a pointer event to the first handler on the object or above it, as the event system does.</summary>
		static void Send<T>(GameObject target, Action<T> call) where T : class
		{
			for (Transform t = target.transform; t != null; t = t.parent)
			{
				T[] handlers = t.GetComponents<T>();
				if (handlers.Length == 0) continue;
				foreach (T handler in handlers) Screen.Deliver(() => call(handler));
				return;
			}
		}
	}
}
