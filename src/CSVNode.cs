using System.Collections.Generic;

/// <summary>
/// One data row of a config table, read by column name. A column the header lacks, or a cell the
/// row lacks, reads as an empty string, which LoadConfigMgr's GetInit takes as 0.
/// </summary>
public class CSVNode
{
    private Dictionary<string, int> mColumns;
    private List<string> mCells;

    public CSVNode(Dictionary<string, int> columns, List<string> cells)
    {
        mColumns = columns;
        mCells = cells;
    }

    public string GetStringValue(string column)
    {
        int index;
        if (!mColumns.TryGetValue(column, out index) || index >= mCells.Count)
        {
            return string.Empty;
        }
        return mCells[index];
    }
}
