using UnityEngine;
using System.Data;
using System.IO;
using ExcelDataReader;

/// <summary>
/// Reads the first sheet of a spreadsheet into a table whose columns are named by its first row.
/// </summary>
public class EXCELREADER : MonoBehaviour
{
	public DataTable readXLS(string path)
	{
		DataTable table = new DataTable();
		using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read))
		using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
		{
			bool header = true;
			while (reader.Read())
			{
				object[] cells = new object[reader.FieldCount];
				for (int i = 0; i < reader.FieldCount; i++)
				{
					object cell = reader.GetValue(i);
					if (header)
						table.Columns.Add(cell == null ? "Column" + i : cell.ToString());
					else
						cells[i] = cell == null ? string.Empty : cell.ToString();
				}
				if (!header)
					table.Rows.Add(cells);
				header = false;
			}
		}
		return table;
	}
}
