/*
 * Displays one row of the store list and tracks which row is selected. IngameStoreUI fills a row
 * through Init, and a click highlights the row and reports its id back to IngameStoreUI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Store
{
	public class IngameStoreEntry : MonoBehaviour
	{
		public StoreCategories Category
		{
			get
			{
				return this._category;
			}
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		public void Init(string _id, Sprite _icon, string _name, bool _bought, bool _timer, StoreCategories category)
		{
			this.id = _id;
			this.picture.sprite = _icon;
			this.description.text = _name;
			this._category = category;
			// The offer timer is shown only for unbought items.
			this.timer.SetActive(_timer && !_bought);
			this.bought.SetActive(_bought);
		}

		public void OnClick()
		{
			this.Select();
			IngameStoreUI.SetSelection(this.id, true);
		}

		/// <summary>
		/// All rows share one static selection; the previously selected row gets this row's normal
		/// sprite back.
		/// </summary>
		public void Select()
		{
			if (IngameStoreEntry.selected != null)
			{
				IngameStoreEntry.selected.button.image.sprite = this.spriteNormal;
			}
			IngameStoreEntry.selected = this;
			this.button.image.sprite = this.spriteHighlight;
		}

		[HideInInspector]
		public string id;

		public Image picture;

		public Text description;

		public GameObject timer;

		public GameObject bought;

		public Button button;

		[SerializeField]
		private StoreCategories _category;

		public Sprite spriteNormal;

		public Sprite spriteHighlight;

		private static IngameStoreEntry selected;
	}
}
