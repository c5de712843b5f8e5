/*
 * Listener interfaces for SDK initialization success or failure, area lookup results or errors,
 * and a user location reported as an integer.
 */
using UnityEngine;

namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener
    {
        void  initSuccess();
        void  initFail(string message);
    }

    public interface ATGetAreaListener
    {
        void onArea(string area);
        void onError(string message);
    }

    public interface ATGetUserLocationListener
    {
        void  didGetUserLocation(int location);
    }
}
