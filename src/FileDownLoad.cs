/*
 * Streams a URL straight into a file by a coroutine on the given MonoBehaviour. A relative save
 * path is put under the streaming assets, data or persistent folder by PathType. Progress is
 * reported each frame, then 1 and complete on success; on a network or HTTP error only an error is
 * logged.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 下载文件，带进度
/// </summary>
public class FileDownLoad
{
    private readonly MonoBehaviour mono;

    public FileDownLoad(MonoBehaviour mono)
    {
        this.mono = mono;
    }

    public void DownAsyn(string url, string savePath, PathType type, Action<float> progress, Action<UnityWebRequest> complete)
    {
        // The coroutine lives on mono, so it stops if that object is deactivated or destroyed.
        mono.StartCoroutine(DownLoad(url, GetPath(savePath, type), progress, complete));
    }

    private static string GetPath(string path, PathType type)
    {
        // An absolute path is kept whatever the type.
        if (Path.IsPathRooted(path))
        {
            return path;
        }
        switch (type)
        {
            case PathType.StreamingPath:
                return Path.Combine(Application.streamingAssetsPath, path);
            case PathType.DataPath:
                return Path.Combine(Application.dataPath, path);
            default:
                return Path.Combine(Application.persistentDataPath, path);
        }
    }

    private IEnumerator DownLoad(string url, string savePath, Action<float> progress, Action<UnityWebRequest> complete)
    {
        // The request is disposed after complete returns, so complete must read what it needs
        // before then.
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            request.downloadHandler = new DownloadHandlerFile(savePath);
            UnityWebRequestAsyncOperation operation = request.SendWebRequest();
            while (!operation.isDone)
            {
                progress?.Invoke(request.downloadProgress);
                yield return null;
            }
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogError("下载失败：" + request.error);
                yield break;
            }
            progress?.Invoke(1);
            complete?.Invoke(request);
        }
    }
}
