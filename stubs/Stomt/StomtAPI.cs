// Stand-in for the Stomt feedback API component: prints the key/value pairs sent with a feedback.
using UnityEngine;

namespace Stomt
{
	public class StomtAPI : MonoBehaviour
	{
		public string[] Labels;

		public void AddCustomKeyValuePair(string _key, string _value)
		{
			Debug.Log("[Stomt] AddCustomKeyValuePair " + _key + "=" + _value);
		}
	}
}
