/*
 * Drives in-app purchases and restores through Easy Mobile's IAPManager and reports the results to
 * the player and the game. A request stores which notification ids to show, shows the processing
 * overlay and broadcasts a started event. The IAPManager events subscribed in Awake later hide the
 * overlay, show the stored success or failure notification and broadcast the outcome. The two
 * message-id fields are shared by every request, so the most recent purchase or restore decides
 * which notifications appear.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using EasyMobile;

using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.UI.Notifications;
using Assets.Classes.Core.Events;
using Assets.Classes.Core;
using Assets.Classes.Game.UI;




namespace Assets.Classes.Game.External.InApp
{
    public class InAppController : SingletonEntity<InAppController>
    {
        /// <summary>
        /// Event names broadcast through GameMessenger. The purchase-started event carries the
        /// product name, purchase success and failure carry the product, and restore events carry
        /// nothing.
        /// </summary>
        public const string RestoreStartedEN = @"RestoreStartedEN";
        public const string RestoreSuccessfullEN = @"RestoreSuccessfullEN";
        public const string RestoreFailedEN = @"RestoreFailedEN";
        public const string IAPStartedEN = @"IAPStartedEN";
        public const string IAPSuccessfullEN = @"IAPSuccessfullEN";
        public const string IAPFailedEN = @"IAPFailedEN";

		string lastSuccessfullMessageId;
		string lastFailedMessageId;

		void ShowSuccessfullNotification()
        {
            // An empty id, as passed by PurchaseAllSkills, skips the notification.
            if (lastSuccessfullMessageId != string.Empty)
				NotificationController.Instance.ShowPredefinedNotification(lastSuccessfullMessageId);
        }
        void ShowFailedNotification()
        {       
            if (lastFailedMessageId != string.Empty)
				NotificationController.Instance.ShowPredefinedNotification(lastFailedMessageId);
		}

		public bool IsNoAdsInAppPurchased ()
		{
			// No-ads ownership is read from the ads provider rather than from the store product.
			return SingletonEntity<AdsController>.Instance.Provider.IsAdsRemoved();
		}
        public bool IsInAppPurchased (string inAppName)
		{
			return IAPManager.IsProductOwned(inAppName);
		}

        public void PurchaseNoAds()
        {
            PurchaseProduct(@"NoAds", @"noads.success", @"noads.failed");
		}

        public void PurchaseAllSkills ()
        {
			PurchaseProduct(@"AllSkills", string.Empty, string.Empty);
		}

        public void PurchaseProduct(string inAppName, string successfullMessageId, string failedMessageId)
        {
			lastSuccessfullMessageId = successfullMessageId;
			lastFailedMessageId = failedMessageId;

			OnPurchaseStarted(IAPManager.GetIAPProductByName(inAppName));

			// The store call is deferred to a coroutine so it runs only after the frame in which
			// the overlay was shown has rendered.
			StartCoroutine(DoPurchase(inAppName));
        }
        IEnumerator DoPurchase(string inAppName)
        {		
				yield return new WaitForEndOfFrame();
				IAPManager.Purchase(inAppName);
		}

		public void RestorePurchases()
		{
			IAPManager.RestorePurchases();
			lastSuccessfullMessageId = @"restore.success";
			lastFailedMessageId = @"restore.failed";

			OnRetoreStarted();
		}

		void InitializeCallbacks()
		{
			IAPManager.PurchaseCompleted += OnPurchaseCompleted;
			IAPManager.PurchaseFailed += OnPurchaseFailed;
			IAPManager.RestoreCompleted += OnRestoreCompleted;
			IAPManager.RestoreFailed += OnRestoreFailed;

		}
		void OnPurchaseStarted(IAPProduct p)
		{
			SingletonEntity<UIProcessingOverlay>.Instance.Show();
			GameMessenger.Broadcast<string>(IAPStartedEN, p.Name);
		}
		void OnRetoreStarted()
		{
			SingletonEntity<UIProcessingOverlay>.Instance.Show();		
			GameMessenger.Broadcast(RestoreStartedEN);
		}
		void OnRestoreFailed()
		{
			SingletonEntity<UIProcessingOverlay>.Instance.Hide();
			ShowFailedNotification();
			GameMessenger.Broadcast(RestoreFailedEN);
		}
		void OnRestoreCompleted()
		{
			SingletonEntity<UIProcessingOverlay>.Instance.Hide();
			ShowSuccessfullNotification();
			GameMessenger.Broadcast(RestoreSuccessfullEN);
		}
		public void OnPurchaseFailed(IAPProduct p)
		{
			Debug.Log("PURCASHE FAILED");
			SingletonEntity<UIProcessingOverlay>.Instance.Hide();
			ShowFailedNotification();
			GameMessenger.Broadcast(IAPFailedEN, p);
		}
		void OnPurchaseCompleted(IAPProduct p)
		{
			SingletonEntity<UIProcessingOverlay>.Instance.Hide();
			ShowSuccessfullNotification();
			GameMessenger.Broadcast(IAPSuccessfullEN, p);
		}
		void Awake()
		{
			InitializeCallbacks();
        }

    }
}
