/*
 * Each call receives the requesting TableViewBase, so one source can serve several tables.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface ITableViewDataSource
	{
		int GetNumberOfCellsForTableView(TableViewBase tableView);
		Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index);
		GameObject GetCellForIndexInTableView(TableViewBase tableView, int index);
	}
}
