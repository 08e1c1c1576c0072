// Stand-in for the Stomt feedback widget's popup component: ShowWidget prints that the widget opens.
using UnityEngine;

namespace Stomt
{
	public class StomtPopup : MonoBehaviour
	{
		public void ShowWidget()
		{
			Debug.Log("[Stomt] feedback widget shown");
		}
	}
}
