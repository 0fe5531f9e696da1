/*
 * Exposes a city-name text and airport-slot texts for other scripts to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelPointer : MonoBehaviour
{
    public Text cityName;
    public Text[] airportSlot;
}
