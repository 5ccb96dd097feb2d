/*
 * Loads a tab-separated text table and answers lookups by row key and column. The first line holds
 * the column names, and each later line is stored whole under its first field, so a row's index 0
 * is its key and its indexes match the header positions. Text comes either from a file read as
 * UTF-16 or from a Unity `TextAsset` under "Data/". Neither collection is cleared, so each
 * successful load adds to what earlier loads stored. Integer and float lookups turn ids into
 * strings and parse the stored text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;

public class AnDataTable 
{
    /// <summary>
    /// Row key mapped to every field of that row, the key included.
    /// </summary>
    private Dictionary<string, List<string>> mDataTable = new Dictionary<string, List<string>>();
    /// <summary>
    /// Header names in file order; a name's position is the column index used by the lookups by
    /// name.
    /// </summary>
    private List<string> mColumName = new List<string>();

    // Getter.
    public int Count { get { return mDataTable.Count; } }     // 덱항목  갯수.

    //-------------------------------------------------------------------
    // 데이타 읽기/리드.
    //-------------------------------------------------------------------
    public bool Load(string file) {
        StreamReader reader = null;
        try
        {
            // `Encoding.Unicode` is UTF-16 little-endian; if the file cannot be opened, this
            // returns false before any parsing.
            reader = new StreamReader(file, System.Text.Encoding.Unicode);
        }
        catch
        {
            return false;
        }
        // The `using` block disposes the reader once the whole text has been read.
        using (reader) ParsingDataTable(reader.ReadToEnd());
        
        return true;
    }

    protected bool ParsingDataTable(string text) {
        string line;
        StringReader textReader = new StringReader(text);
        if (textReader == null)
            return false;
        line = textReader.ReadLine();
        // The first line is always taken as the header, whatever it holds.
        mColumName.AddRange(line.Split('\t'));
        while( (line = textReader.ReadLine()) != null)
        {
            if (line != string.Empty)
            {
                string[] column = line.Split('\t');
                // Rows whose first field is empty are skipped, as are blank lines.
                if(string.IsNullOrEmpty(column[0]))
                    continue;
                // A repeated key makes `Dictionary.Add` throw, so keys must be unique across every
                // load into this table.
                mDataTable.Add(column[0], new List<string>());
                mDataTable[column[0]].AddRange(column);
            }
        }

        return true;
    }

    public Dictionary<string, List<string>>.Enumerator GetEnumerator() { return mDataTable.GetEnumerator(); }
    public List<string> GetKeys() { return mDataTable.Keys.ToList(); }
    /// <summary>
    /// Every key must parse as an int, or `int.Parse` throws.
    /// </summary>
    public List<int> GetKeysToInt() { return new List<int>(mDataTable.Keys.ToArray().Select(x => int.Parse(x))); }
    public string GetData(string id, int column) {  
        // Returns null for a negative column, an unknown id, or a short row; e.g. row "7\tA" has 2
        // fields, so column 2 gives null.
        if( column < 0 || !mDataTable.ContainsKey(id) || mDataTable[id].Count <= column ) { return null; }
        return  mDataTable[id][column];  
    }

    public string GetData(int id, int column) { return GetData(id.ToString(), column); }
    public string GetData(string id, string name) {
        // If a header name repeats, the last match wins; an unknown name gives -1, which the
        // overload below turns into null.
        int column = mColumName.FindLastIndex(data => name == data);
        return GetData(id, column);
    }
    public string GetData(int id, string name) { return GetData(id.ToString(), name); } 

    public bool Contains(int id) { return Contains(id.ToString()); }
    public bool Contains(string id) { return mDataTable.ContainsKey(id); }

    /// <summary>
    /// A null from `GetData` makes `int.Parse` throw instead of returning a default.
    /// </summary>
    public int GetDataToInt(int id, string name) { return int.Parse(GetData(id,name)); }
    public float GetDataToFloat(int id, string name) { return float.Parse(GetData(id,name));}

    public void LoadByResources(string file) {
        // The path is relative to a Resources folder, e.g. file "Move" loads "Data/Move".
        TextAsset txt = Resources.Load("Data/" + file) as TextAsset;
        
        if (!ParsingDataTable(txt.text)) {
            Debug.Log(string.Format("ParsingDataTable Failed : {0}", file));
        }
    }
}
