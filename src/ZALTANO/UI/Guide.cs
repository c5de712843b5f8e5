/*
 * Prefab-bound view whose InitChild sets nothing up, so all its behaviour comes from ViewBase.
 */
using Fram;
using ZALTANO.UI;
using UnityEngine;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/Guide",0)]
    public class Guide:ViewBase
    {
        protected override void InitChild()
        {
        }
    }

}
