/*
 * Holds the guide step handlers and tip texts that the two guide objects register when the
 * constructor builds them. Callers later run a handler by its ID, or look up a tip by number.
 */
using ZALTANO;
using System.Collections.Generic;
using UnityEngine;

public class GuideCenter
{
    private Dictionary<GuideID, GuideHandler> guideDic = new Dictionary<GuideID, GuideHandler>();
    private Dictionary<int, string> desDic = new Dictionary<int, string>();

    public GuideStart guideStart { get; private set; }

    public GuideSecond guideSecond { get; private set; }

    public GuideCenter(MonoBehaviour mono)
    {
        guideStart = new GuideStart();
        guideStart.RegisterGuide(this);

        guideSecond = new GuideSecond();
        guideSecond.RegisterGuide(this);
    }

    public void AddGuide(GuideID guideID, GuideHandler guideHandler)
    {
        
        // Dictionary.Add throws if this guideID is already registered.
        guideDic.Add(guideID, guideHandler);
    }

    public void AddGuideMsg(int guideID, string guideMsg)
    {
        // The first message added for an ID is kept; later ones are ignored.
        if (!desDic.ContainsKey(guideID))
        {
            desDic.Add(guideID, guideMsg);
        }
    }

    public bool DisGuide(GuideID guideID, string msg)
    {
        // Throws KeyNotFoundException if no handler was registered for guideID.
        return guideDic[guideID](msg);
    }

    public string GetTipMsg(int id)
    {
        string msg = "";
        // An unknown id gives an empty string rather than null.
        if(!desDic.TryGetValue(id,out msg))
        {
            return "";
        }
        return msg;
    }
}
