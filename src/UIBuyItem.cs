/*
 * On Awake, registers this object's name as an item with ElvoniaTools, using the label text as the
 * starting price when a label is set, and points its button at BuyItem. Each enable or refresh
 * reads the price back from ElvoniaTools and shows it. A zero price makes the label fully
 * transparent.
 */
using UnityEngine;

public class UIBuyItem : MonoBehaviour {

	public string itemID;
	public int price = 0;
	public UILabel priceLabel;

	private eUIButton button;

	private ElvoniaTools elvoniaTools;
	private bool initialized = false;

	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (!elvoniaTools) return;

		if (priceLabel) {
			price = int.Parse(priceLabel.text);
			price = elvoniaTools.AddItem(transform.name, price);
		}
		else {
			price = elvoniaTools.AddItem(transform.name, 0);
		}
		
		button = gameObject.GetComponent<eUIButton>();
		if (button) {
			button.actionMethod = "BuyItem";
		}

		initialized = true;
	}
	
	void OnEnable() {
		if (!elvoniaTools) return;
		if (!initialized) return;
		
		price = elvoniaTools.GetItemPrice(transform.name);
		
		if (priceLabel) {
			priceLabel.text = "" + price;
			//if free, clear the pricing
			if (price == 0) {
				priceLabel.color = new Color(0,0,0,0);
			}
		}
	}

	void RefreshDisplay() {
		OnEnable();
	}
}
