/*
 * Holds the text fields that each city row in the scroll list fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBackgroundCitiesUnit : MonoBehaviour
{
    public Text textCity;
    public Text textCountry;
    public Text textArea;
    public Text textCode;
    public Text textAirport;
}
