// Stand-in for the Stomt feedback API component: keeps the labels and key/value pairs sent with a feedback.
using System.Collections.Generic;
using UnityEngine;

namespace Stomt
{
	public class StomtAPI : MonoBehaviour
	{
		public string[] Labels;

		readonly Dictionary<string, string> m_CustomKeyValuePairs = new Dictionary<string, string>();

		public void AddCustomKeyValuePair(string _key, string _value)
		{
			m_CustomKeyValuePairs[_key] = _value;
		}
	}
}
