/*
 * Parses tab-separated text into rows of fields, dropping empty lines and treating the first
 * non-empty line as a header. Either loader replaces the stored rows and the row count that
 * GetString, GetNumber and GetFloat read. Before any load rowCount is -1, so every lookup returns
 * null or zero.
 */
using UnityEngine;
using System.Security;
using System.IO;
using System.Collections.Generic;



[AddComponentMenu("Game/Util/CsvReader")]
public class CsvReader
{
    private List<string[]> rowDatas;
    private int rowCount = -1;
    public int rowIndex
    {
        get { return this.rowCount; }
    }

    public List<string[]> LoadCsvFromTextAsset(TextAsset textAsset)
    {
        string sCsv = textAsset.text;


        List<string[]> results = new List<string[]>();

        int row = 0;
        string[] lines = sCsv.Split('\n');

        foreach (string line in lines)
        {
            if (string.IsNullOrEmpty(line) == true)
            {
                continue;
            }
            string replaceStr = line.Replace("\n", "");
            // Split already removes the newlines, so this strips the carriage return left by CRLF
            // text.
            replaceStr = replaceStr.Replace("\r", "");
            // For a header line, one blank line and two data lines, the blank is skipped, row ends
            // at 3 and rowCount ends at 2.
            if (row >= 1)
            {
                string[] parsed = replaceStr.Split('\t');
                if (parsed.Length > 0)
                {
                    results.Add(parsed);
                }

            }
            row++;
        }

        rowCount = row - 1;
        rowDatas = results;
        return results;
    }

    public List<string[]> LoadCsvFromFile(string filePath)
    {
        List<string[]> results = new List<string[]>();

        try
        {
            using (TextReader textReader = new StreamReader(filePath))
            {
                string line;
                int row = 0;
                // ReadLine removes line endings itself, so no replacement is needed on this path.
                while ((line = textReader.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(line) == true)
                    {
                        continue;
                    }
                    if (row >= 1)
                    {
                        string[] parsed = line.Split('\t');
                        results.Add(parsed);
                    }
                    row++;
                }
                rowCount = row - 1;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            // On a read error the rows gathered so far are kept, and rowCount matches their
            // number.
            rowCount = results.Count;
        }

        rowDatas = results;
        return results;
    }

    public string GetString(int row, int col)
    {
        // Returns null for a row or column out of range, which GetNumber and GetFloat turn into 0.
        if (row < 0 || row >= rowCount) return null;
        if (col < 0 || col >= rowDatas[row].Length) return null;

        if (rowDatas[row][col] == null)
        {
            return string.Empty;
        }
        else
        {
            return rowDatas[row][col];
        }
    }

    public int GetNumber(int row, int col)
    {
        // Non-numeric text makes int.Parse throw a FormatException rather than return 0.
        string str = GetString(row, col);
        if (string.IsNullOrEmpty(str) == false)
            return int.Parse(str);
        return 0;
    }

    public float GetFloat(int row, int col)
    {
        // float.Parse reads the decimal separator of the current culture.
        string str = GetString(row, col);
        if (string.IsNullOrEmpty(str) == false)
            return float.Parse(str);
        return 0f;
    }
}
