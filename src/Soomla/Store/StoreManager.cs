/*
 * Runs an in-game shop that sells Soomla cash packs and spends cash on grenades and healthpacks. A
 * purchase request checks the balance at 1000 per unit, stores item and itemQuantity, and opens a
 * confirm dialog. ConfirmPurchase later reads those fields, so it relies on an earlier successful
 * request. Handlers are registered in OnEnable and removed in OnDisable; they keep the cash label
 * current, turn Tapjoy points into cash and store the ad-free flag.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

namespace Soomla.Store
{
	public class StoreManager : MonoBehaviour, ITapjoyEvent {
		public GameObject ConfirmDialog;
		public Text ConfirmText;
		public string item;
		public int itemQuantity;
		public Text grenadesText;
		public Text healthpacksText;
		public Text cashText;
		public GameObject MoneyDialog;
		TapjoyEvent directPlayEvent;
		TapjoyEvent sampleEvent;
		
		// Use this for initialization
		void Start () {
			UpdateCash();
			// The point total arrives later in HandlegetTapPointsSucceeded, which OnEnable has
			// already registered.
			TapjoyPlugin.GetTapPoints();
		}
		
		//Actual Purchases:
		public void ten_k() {
			// Each of these buys a cash pack by its item ID, and the cash label is refreshed when
			// the balance-changed event fires.
			StoreInventory.BuyItem (ZombieAssets.TEN_K_PACK.ItemId);
		}
		public void fifty_k() {
			StoreInventory.BuyItem (ZombieAssets.FIFTY_K_PACK.ItemId);
		}
		public void quarter_million() {
			StoreInventory.BuyItem (ZombieAssets.QUARTER_MILLION_PACK.ItemId);
		}
		public void million() {
			StoreInventory.BuyItem (ZombieAssets.MILLION_PACK.ItemId);
		}
		
		//Method to handle purchasing stuffs
		public void PurchaseGrenades(int quantity) {
			// A quantity of 3 needs a balance of at least 3000, otherwise the not-enough-money
			// dialog opens.
			if (StoreInventory.GetItemBalance(ZombieAssets.CASH.ItemId) >= (1000*quantity))
			{
				ConfirmDialog.SetActive(true);
				item = "grenades";
				itemQuantity = quantity;
				UpdateDialogText();
			}
			else {
				MoneyDialog.SetActive(true);
			}
		}
		public void PurchaseHealthpacks(int quantity) {
			if (StoreInventory.GetItemBalance(ZombieAssets.CASH.ItemId) >= (1000*quantity))
			{
				ConfirmDialog.SetActive(true);
				item = "healthpacks";
				itemQuantity = quantity;
				UpdateDialogText();
			}
			else {
				MoneyDialog.SetActive(true);
			}
		}
		
		//Updates the text in the confirm purchase dialog
		private void UpdateDialogText() {
			int cost;
			if (item == "grenades") {
				cost = itemQuantity * 1000;
			}
			else {
				cost = itemQuantity * 1000;
			}
			// With item "healthpacks" and quantity 2, this reads "Purchase 2 healthpacks for
			// $2000?".
			ConfirmText.text = "Purchase " + itemQuantity.ToString() + " " + item + " for $" + cost.ToString() + "?";
		}

		//Does the actual transaction
		public void ConfirmPurchase()
		{
			// Any item other than "grenades" is handled as healthpacks, and the items are granted
			// before the cash is taken.
			if (item == "grenades")
			{
				AmmoManager.ammo_manager.BuyGrenades(itemQuantity);
				StoreInventory.TakeItem(ZombieAssets.CASH.ItemId, 1000 * itemQuantity);
			}
			else
			{
				AmmoManager.ammo_manager.BuyHealthpacks(itemQuantity);
				StoreInventory.TakeItem(ZombieAssets.CASH.ItemId, 1000 * itemQuantity);
			}
			// This refreshes only the item counts; the cash label is updated by
			// OnCurrencyBalanceChanged.
			UpdateText ();
			ConfirmDialog.SetActive(false);
		}
		
		//Updates the text boxes of healthpacks and grenades
		private void UpdateText() {
			healthpacksText.text = AmmoManager.ammo_manager.GetHealthpacks().ToString();
			grenadesText.text = AmmoManager.ammo_manager.GetGrenades().ToString();
		}

		//Updates the text in the cash control
		private void UpdateCash() {
			cashText.text = "$" + StoreInventory.GetItemBalance(ZombieAssets.CASH.ItemId).ToString();
		}

		//Shows the offerwall
		public void ShowOfferwall()
		{
			Debug.Log("Showing offers.");
			TapjoyPlugin.ShowOffers();
		}
		
		//OnEnable and OnDisable to register all the events.
		void OnEnable()
		{
			StoreEvents.OnItemPurchased += OnItemPurchased;
			StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
			TapjoyPlugin.getTapPointsSucceeded += HandlegetTapPointsSucceeded;
		}
		
		void OnDisable()
		{
			StoreEvents.OnItemPurchased -= OnItemPurchased;
			StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
			TapjoyPlugin.getTapPointsSucceeded -= HandlegetTapPointsSucceeded;
		}
		
		//Handles Tapjoy
		private void HandlegetTapPointsSucceeded(int points)
		{
			// "Awarded" holds the highest point total already paid, so only the increase is given.
			// With 50 stored and 80 reported, 30 cash is given and 80 is stored. GetInt returns 0
			// when the key is missing.
			if (points > PlayerPrefs.GetInt("Awarded"))
			{
				StoreInventory.GiveItem(ZombieAssets.CASH.ItemId, points - PlayerPrefs.GetInt("Awarded"));
				PlayerPrefs.SetInt("Awarded", points);
			}
		}
		
		//Handle the ad-free purchase:
		public void OnItemPurchased(PurchasableVirtualItem pvi, string payload){
			// The flag is saved as soon as a purchase event arrives.
			StatManager.stat_manager.hideAds = true;
			StatManager.stat_manager.Save();
		}
		
		//Updates text every time they get/use currency
		public void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, 
		                                     int balance, int amountAdded) {
			UpdateCash();
		}
		#region ITapjoyEvent
		/// <summary>
		/// These callbacks only log, except ContentDidDisappear.
		/// </summary>
		public void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable)
		{
			Debug.Log("C#: SendEventSucceeded, contentIsAvailable: " + contentIsAvailable + 
			          " for event: " + tapjoyEvent.GetName());
		}
		
		public void ContentIsReady(TapjoyEvent tapjoyEvent, int status)
		{
			Debug.Log("C#: ContentIsReady for event: " + tapjoyEvent.GetName() + 
			          " with status: " + status);
		}
		
		public void SendEventFailed(TapjoyEvent tapjoyEvent, string error)
		{
			Debug.Log("C#: SendEventFailed for event: " + tapjoyEvent.GetName() +
			          " with error: " + error);
		}
		
		public void ContentDidAppear(TapjoyEvent tapjoyEvent)
		{
			Debug.Log("C#: ContentDidAppear for event: " + tapjoyEvent.GetName());
		}
		
		public void ContentDidDisappear(TapjoyEvent tapjoyEvent)
		{
			Debug.Log("C#: ContentDidDisappear for event: " + tapjoyEvent.GetName());
			
			// When the closed content belongs to directPlayEvent, a fresh "video_unit" event is
			// preloaded and sent for the next showing.
			if (tapjoyEvent.GetName() == directPlayEvent.GetName())
			{
				directPlayEvent = new TapjoyEvent("video_unit", this);
				directPlayEvent.EnablePreload(true);
				directPlayEvent.Send();
			}
		}
		
		public void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest request)
		{
			Debug.Log("C#: DidRequestAction type:" + request.type + 
			          ", identifier:" + request.identifier + ", quantity:" + request.quantity);
			
			// The request is marked as completed right after logging, and nothing is granted for
			// it.
			request.EventRequestCompleted();
		}
		#endregion
	}
}
