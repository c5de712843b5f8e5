/// <summary>
/// 当前加载状态
/// </summary>
public class LoadState
{
    /// <summary>
    /// 完成的资源状态
    /// </summary>
    private static LoadState completeState;

    /// <summary>
    /// 加载是不是完成
    /// </summary>
    public bool isDone;
    
    /// <summary>
    /// 加载进度
    /// </summary>
    public float progress;

    /// <summary>
    /// One shared instance, already done and at progress 1, created on first access. Returning it
    /// for resources that need no loading lets callers poll it like a real request. Its fields are
    /// public, so changing them affects every holder.
    /// </summary>
    public static LoadState CompleteState
    {
        get
        {
            if (completeState == null)
            {
                completeState = new LoadState();
                completeState.isDone = true;
                completeState.progress = 1;
            }
            return completeState;
        }
    }

    public void UpdateProgress(UnityEngine.ResourceRequest resourceRequest)
    {
        // This copies the request's state at the moment of the call, so it must be called again
        // each frame to stay current.
        isDone = resourceRequest.isDone;
        progress = resourceRequest.progress;
    }

    public void UpdateProgress(UnityEngine.AssetBundleCreateRequest assetBundleCreateRequest)
    {
        isDone = assetBundleCreateRequest.isDone;
        progress = assetBundleCreateRequest.progress;
    }

    public void UpdateProgress(UnityEngine.WWW www)
    {
        isDone = www.isDone;
        progress = www.progress;
    }
}
