/*
 * Draws one shop grid cell for a DecoItemInfo: its name, price, icon, music and new markers, plus
 * a set of elements switched on or off by the item's state. Each ConditionalElement lists the
 * states in which its object is visible, and SetState applies the state to all of them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

[System.Serializable]
public class ConditionalElement
{
	public GameObject obj;

	public bool standard;
	public bool purchased;
	public bool lowCoins;

	public void SetState(DecoState _state)
	{
		// Preview counts as standard, so an item being previewed looks like an affordable one.
		obj.SetActive((standard && (_state == DecoState.standard || _state == DecoState.preview)) ||
					  (purchased && (_state == DecoState.purchased)) ||
					  (lowCoins && _state == DecoState.lowCoins));
	}
}

public class DecoShopEntry : MonoBehaviour
{
	public ConditionalElement[] conditionalElements;

	public Text txtName;
	public Text txtPriceOK;
	public Text txtPriceLow;
	public Image icon;

	public GameObject indicatorMusic;
	public GameObject indicatorNew;

	public DecoState state { get; protected set; }
	
	DecoItemInfo info;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void Init(DecoItemInfo _info)
	{
		this.info = _info;

		// Both price texts get the same value; the conditional elements decide which one is
		// visible.
		txtPriceOK.text = info.price.ToString();
		txtPriceLow.text = info.price.ToString();
		txtName.text = LocalizationController.Instance.GetLocalizedValue("DECO_"+info.locaID);
		icon.sprite = info.icon;
		// Reads info.obj, so the item's Init must already have linked its scene object.
		indicatorMusic.SetActive(info.obj.specialType == DecoTypeSpecial.music);

		SetState(info.state, _info.isNew);
	}

	public void SetState(DecoState _state, bool _isNew)
	{
		for (int i = 0; i < conditionalElements.Length; i++)
		{
			conditionalElements[i].SetState(_state);
		}

		indicatorNew.SetActive(_isNew);

		state = _state;
	}


}
