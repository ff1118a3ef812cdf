/*
 * Fetches one tab of a Google Sheets document as CSV with a coroutine on this singleton and passes
 * the text to a callback; DownloadFile writes the text under persistentDataPath instead. On
 * failure, _onError receives the request's error string. Both callbacks are optional.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

[ExecuteInEditMode]
public class GoogleSpreadSheets : Singleton<GoogleSpreadSheets>
{
    public void DownloadFile(string _key, string _gid, string _filename, Action _onResult = null, Action<string> _onError = null)
    {
        Download(_key, _gid,
            _text => {
                // The file is overwritten on each download and written as UTF-8 before _onResult
                // runs.
                File.WriteAllText(Application.persistentDataPath + "/" + _filename, _text, Encoding.UTF8);
                if (_onResult != null) _onResult();
            },
            _onError
        );
    }

    public void Download(string _key, string _gid, Action<string> _onResult = null, Action<string> _onError = null)
    {
        StartCoroutine(StartDownload(_key, _gid, _onResult, _onError));
    }

    IEnumerator StartDownload(string _key, string _gid, Action<string> _onResult = null, Action<string> _onError = null)
    {
        // The same key fills both the document path and the id parameter; gid selects the tab.
        string url = string.Format("https://docs.google.com/spreadsheets/d/{0}/export?format=csv&id={1}&gid={2}", _key, _key, _gid);

        // The using block disposes the request only after the callbacks have run, once the
        // coroutine resumes after the send.
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.Send();

            if (www != null)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    if (_onResult != null) _onResult(www.downloadHandler.text);
                }
                else
                {
                    if (_onError != null) _onError(www.error);
                }
            }
        }
    }
}
