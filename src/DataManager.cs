/*
 * Loads Resources/Data/<name> as a TextAsset and returns its text, or an empty string if no asset
 * is found, then unloads the asset.
 */
using UnityEngine;

public class DataManager
{
    static public string FileLoad(string _filename)
    {
        string resultText = string.Empty;

        TextAsset csvData = (TextAsset)Resources.Load("Data/" + _filename, typeof(TextAsset));

        if (csvData != null)
        {
            resultText = csvData.text;

            Resources.UnloadAsset(csvData);
        }

        return resultText;
    }
}
