/*
 * Runs the shop screen: each time it is enabled it refreshes the purchase buttons from the loaded
 * store products and the ad button from rewarded-ad readiness, while handlers subscribed once in
 * Start react to purchase results and bomb count changes. Completed purchases and finished
 * rewarded ads add to Game.Bomb, and a completed purchase also sets Game.DisableAds. A support
 * code typed into SupportCode is upper-cased, checked against locally recorded promo codes and
 * then sent to the server. The reply either grants bombs or disables ads, and the code is
 * recorded; a failed reply reports the code as not found. A wait indicator stays up during the
 * request, and ClearSupportCode resets the input afterwards.
 */
using GameEngine.Billing;
using GameEngine.DataBase.Promo;
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine
{
    public class StoreCtrl : MonoBehaviour
    {
        public UILabel BombCount;

        public StoreButton[] Buttons;
        public StoreButton AdsButton;

        public UIInput SupportCode;
        public GameObject SubmitButton;
        public GameObject WaitObject;

        public void OnEnable()
        {
            for (int i = 0; i < Buttons.Length; i++)
            {
                // Placeholder state that remains when the product lookup below fails.
                Buttons[i].Init(false, "----", string.Empty, this);

                // A pack is sold once the store has loaded its product.
                IAPProduct product;
                if (IAPManager.Store.TryGetProduct(Buttons[i].Key, out product))
                    Buttons[i].Init(true, product.priceString, product.iso, this);
            }

            // Readiness is sampled only here, so the ad button shows the state at the moment the
            // shop opens.
            AdsButton.Init(Ads.IsRewardedReady(), this);

            SubmitButton.SetActive(false);
            WaitObject.SetActive(false);
        }

        public void Start()
        {
            // Start runs once per component, unlike OnEnable, so these handlers are added a single
            // time no matter how often the shop is reopened.
            IAPManager.OnIAPFailed += OnIAPFailed;
            IAPManager.OnIAPSuccess += IAPTransactionSuccess;

            Game.Bomb.Subscribe(OnBombChange);
        }

        private void OnBombChange(int value)
        {
            BombCount.text = value.ToString();
        }

        public void OnBuy(string key)
        {
            IAPManager.Store.PurchaseByName(key);
        }

        public void OnAds()
        {
            Ads.ShowRewarded(OnAdsComplete);
        }

        private void OnAdsComplete(RewardedResult result)
        {
            switch (result)
            {
                case RewardedResult.Finished:
                    // The bracketed hex codes are NGUI color tags, and [-] ends the color.
                    MessageBox.Show("The ad was successfully shown.\nYou earned [99ff00]1[-] bomb.\n\nThanks for the support.", false);
                    Game.Bomb.value++;
                    break;
                case RewardedResult.Skipped:
                    MessageBox.Show("ERROR", "The ad was skipped before reaching the end.", false);
                    break;
                case RewardedResult.Failed:
                    MessageBox.Show("ERROR", "The ad failed to be shown.", false);
                    break;
            }
        }

        private void OnIAPFailed(string errorKey, string errorString)
        {
            // A cancelled purchase closes silently; any other failure shows the store's error
            // text.
            if (errorKey == "UserCancelled")
                return;

            MessageBox.Show("ERROR", errorString, true);
        }

        private void IAPTransactionSuccess(IAPProduct product)
        {
            // Every purchase disables ads, but the extra notice appears only for the purchase that
            // first sets the flag.
            if (Game.DisableAds.value)
                MessageBox.Show("You have purchased [99ff00]" + product.value + "[-] bombs.\n\nThanks for the support.", false);
            else
            {
                Game.DisableAds.value = true;
                MessageBox.Show("You have purchased [99ff00]" + product.value + "[-] bombs.\nYou [99ff00]DISABLED ADS[-] in the app.\n\nThanks for the support.", false);
            }

            Game.Bomb.value += product.value;
        }

        public void OnCodeChange()
        {
            // Submit is offered only while the input is non-empty.
            SubmitButton.SetActive(SupportCode.value != string.Empty);
        }

        public void OnCodeSubmit()
        {
            SubmitButton.SetActive(false);
            WaitObject.SetActive(true);

            // Codes are matched upper-cased, so the case of the input does not matter.
            var promo = Promo.Find(SupportCode.value.ToUpper());

            // Codes already recorded locally are rejected before any server request is made.
            if (promo.IsActivated)
            {
                MessageBox.Show("Support code [99ff00]" + promo.key + "[-] or code group already activated.", false);
                ClearSupportCode();
                return;
            }

            //Отправка на сервер
            string path = "ActivateCode";
            var dictionary = new Dictionary<string, object>();
            dictionary.Add("promo", promo.key);

            // The wait indicator shown above stays visible until one of the two callbacks clears
            // it.
            HttpRequestMaster.Request<PromoResult>(path, dictionary, ResponseCallback, ErrorCallback);
        }

        private void ResponseCallback(PromoResult promoResult)
        {
            // A null reply or an empty returned code is handled the same as an unknown code.
            if (promoResult == null || promoResult.promo == string.Empty)
            {
                ErrorCallback(promoResult);
                return;
            }


            // Type 0 grants value bombs and type 1 disables ads; any other type grants nothing,
            // but the code is still recorded and the input cleared below.
            switch (promoResult.type)
            {
                case 0:
                    Game.Bomb.value += promoResult.value;
                    MessageBox.Show("Support code [99ff00]" + promoResult.promo + "[-] activated.\nYou got [99ff00]" + promoResult.value + "[-] bombs.\n\nThank you for activation.", false);
                    break;
                case 1:
                    Game.DisableAds.value = true;
                    MessageBox.Show("Support code [99ff00]" + promoResult.promo + "[-] activated.\nYou [99ff00]DISABLED ADS[-] in the app.\n\nThank you for activation.", false);
                    break;
            }

            // Records the code under the name the server returned rather than the typed text.
            Promo.Add(new PromoCode(promoResult.promo));
            ClearSupportCode();
        }

        private void ErrorCallback(ServerResponce promoResult)
        {
            // Reads the typed code before ClearSupportCode empties the input, so the message can
            // show it.
            MessageBox.Show("ERROR", "Support code [ff0000]" + SupportCode.value.ToUpper() + "[-] not found.", true);
            ClearSupportCode();
        }

        private void ClearSupportCode()
        {
            SubmitButton.SetActive(false);
            WaitObject.SetActive(false);
            SupportCode.value = string.Empty;
            SupportCode.RemoveFocus();
        }
    }
}
