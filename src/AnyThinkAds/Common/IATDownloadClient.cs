/*
 * Declares a client that takes a download ad listener through setListener.
 */
using UnityEngine;
using AnyThinkAds.Api;

namespace AnyThinkAds.Common
{
    public interface IATDownloadClient
    {
        void setListener(ATDownloadAdListener listener);
    }
}
