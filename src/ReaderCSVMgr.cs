using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a config table from Resources: UTF-8 text, a header row of column names, then one row per
/// line, cells separated by commas. A cell in double quotes may hold commas (and "" for a quote).
/// Blank lines are skipped. A missing table logs an error and calls nothing.
/// </summary>
public static class ReaderCSVMgr
{
    public static void ReadCSV(string name, Action<CSVNode> onRow)
    {
        TextAsset ta = Resources.Load(name, typeof(TextAsset)) as TextAsset;
        if (ta == null)
        {
            Debug.LogError("config table not found: " + name);
            return;
        }

        string[] lines = ta.text.Split('\n');
        Dictionary<string, int> columns = null;

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0)
            {
                continue;
            }

            List<string> cells = SplitLine(line);
            if (columns == null)
            {
                columns = new Dictionary<string, int>();
                for (int c = 0; c < cells.Count; c++)
                {
                    string column = cells[c].Trim();
                    if (!columns.ContainsKey(column))
                    {
                        columns.Add(column, c);
                    }
                }
                continue;
            }

            onRow(new CSVNode(columns, cells));
        }
    }

    private static List<string> SplitLine(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < line.Length; i++)
        {
            char ch = line[i];
            if (quoted)
            {
                if (ch == '"')
                {
                    if (i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(ch);
                }
            }
            else if (ch == '"')
            {
                quoted = true;
            }
            else if (ch == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
            {
                cell.Append(ch);
            }
        }
        cells.Add(cell.ToString());
        return cells;
    }
}
