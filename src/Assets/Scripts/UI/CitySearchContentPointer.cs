/*
 * Holds a reference to the nation-name Text of one search result entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class CitySearchContentPointer : MonoBehaviour
{
	public Text nation_name;
}
