/*
 * Holds the text fields for one row of the player's airport list: city, airport, level, slot
 * counts and profit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserAirportListUnit : MonoBehaviour {

    public Text textCity;
    public Text textAirport;
    public Text textLevel;
    public Text textTotalSlot;
    public Text textUsedSlot;
    public Text textProfit;
}
