using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
	/// <summary>
	/// A label: its text is the Text on the same object.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class FontController : MonoBehaviour
	{
		public string text
		{
			get { return GetComponent<Text>().text; }
			set { GetComponent<Text>().text = value; }
		}
	}
}
