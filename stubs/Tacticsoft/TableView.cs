// Stands in for the Tacticsoft TableView plug-in: a vertical list that asks its data source for
// the row count and each row's cell, and holds the cells as children of its object.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
	public class TableView : MonoBehaviour
	{
		public ITableViewDataSource dataSource { get; set; }
		// The cells, one a row, in row order.
		public List<TableViewCell> Cells = new List<TableViewCell> ();

		public void ReloadData ()
		{
			foreach (TableViewCell old in Cells) {
				Destroy (old.gameObject);
			}
			Cells.Clear ();
			float y = 0f;
			int rows = dataSource.GetNumberOfRowsForTableView (this);
			for (int row = 0; row < rows; row++) {
				TableViewCell cell = dataSource.GetCellForRowInTableView (this, row);
				cell.transform.SetParent (transform, false);
				cell.transform.localPosition = new Vector3 (0f, -y, 0f);
				y += dataSource.GetHeightForRowInTableView (this, row);
				Cells.Add (cell);
			}
		}
	}

	public class TableViewCell : MonoBehaviour
	{
	}
}
