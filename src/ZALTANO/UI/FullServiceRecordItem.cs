/*
 * Shows one row of the server-wide withdrawal record: InitData finds the head image and texts, and
 * SetItemData fills them from a FullServicRecordData and starts loading the head image from its
 * url.
 */
using UnityEngine;
using ZALTANO;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    public class FullServiceRecordItem : ViewBase
    {
        public Text timeTx;
        public Text nameTx;
        public Text moneyTx;
        public Image headicon;
        public string headurl;
        public string nickName;
        protected override void InitChild()
        {
        }

        internal void InitData()
        {
            UtilObject();
        }
        void UtilObject()
        {
            headicon = Util.Get("HeadIcon").Img;
            moneyTx = Util.Get("Text").Text;
            timeTx = Util.Get("Time").Text;
            nameTx = Util.Get("name").Text;
        }
        public void SetAsyncImage()
        {
            // A load still running for the row's previous record must not set its head here.
            StopAllCoroutines();

            // An empty url starts no load, so the head stays cleared.
            if (this.headurl != string.Empty)
            {
                StartCoroutine(Utils.LoadLocalImage(this.headurl, this.headicon, SetIcon));

            }

        }

        private void SetIcon(Sprite sp)
        {
            this.headicon.sprite = sp;
        }

        internal void SetItemData(FullServicRecordData data ,int Index)
        {
            // The old sprite is cleared first so a reused row does not show the previous player's
            // head while the new one loads.
            headicon.sprite = null;
            
            headurl = data.url;
            nameTx.text = data.nickname;
            // The time is put into the "在{0}提现" template, so the row reads as the moment of the
            // withdrawal.
            timeTx.text = string.Format("在{0}提现",data.Time);
            moneyTx.text = data.amount.ToMoney();
            SetAsyncImage();
        }
    }
}
