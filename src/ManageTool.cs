/*
 * Callback delegates for asset bundle, WWW and generic resource loads, each given a LoadState,
 * plus a handler that takes a file path.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public delegate void AssetBundleLoadCallBack(LoadState state, AssetBundle bundlle);
public delegate void WWWLoadCallBack(LoadState loadState, WWW www);
public delegate void LoadCallBack(LoadState loadState, object resObject);
public delegate void FileExecuteHandle(string filePath);
