/*
 * Popup presenting the store's current special offer. On show it fills the image, title, two
 * bullet points and price from the offer item, preferring localized offer texts and falling back
 * to the item's own fields. The buy button starts a purchase, and Update closes the popup through
 * the popup manager once the item's amount becomes non-zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSpecialOffer : Popup
{
	[SerializeField] private Text _buyButtonText;
	[SerializeField] private Text _title;
	[SerializeField] private Text _descriptionBulletpoint1;
	[SerializeField] private Text _descriptionBulletpoint2;
	[SerializeField] private Image _image;
	private Store.IapItem _item;
	
	public override void OnShow()
	{
		base.OnShow();
		_item = Store.IngameStore.GetSpecialOfferItem();
		
		// Without an offer the popup keeps whatever it showed before, and OnButton does nothing.
		if (_item == null)
		{
			return;
		}
		
		if (_item.SpecialOfferSprite != null)
			_image.sprite = _item.SpecialOfferSprite;
		else
			_image.sprite = _item.screenshot;
		
		//Set the Title
		if (_item.SpecialOfferTitleLocaID != string.Empty)
		{
			_title.text = LocalizationController.Instance.GetLocalizedValue(_item.SpecialOfferTitleLocaID);
		}
		else
		{
			_title.text = _item.title;
		}
		
		//First Bulletpoint
		if (_item.SpecialOfferDescriptionLocaID != string.Empty)
		{
			_descriptionBulletpoint1.text = LocalizationController.Instance.GetLocalizedValue(_item.SpecialOfferDescriptionLocaID);
		}
		else
		{
			_descriptionBulletpoint1.text = _item.description;
		}
		
		//Second Bulletpoint
		if (_item.SpecialOfferDescription2LocaID != string.Empty)
		{
			_descriptionBulletpoint2.text = LocalizationController.Instance.GetLocalizedValue(_item.SpecialOfferDescription2LocaID);
		}
		else
		{
			_descriptionBulletpoint2.text = string.Empty;
		}
		
		_buyButtonText.text = _item.price;
	}

	public override void OnClose()
	{
		_item = null;
		base.OnClose();
	}
	
	public void OnButton()
	{
		if (_item == null)
		{
			return;
		}
		
		Store.IngameStore.OnBuy(_item.id, false);
	}

	private void Update()
	{
		if (_item != null && _item.amount != 0)
		{
			// Cleared first so that the close request is sent only once.
			_item = null;
			UISystem.popup.OnButton("close");
		}
	}
}
