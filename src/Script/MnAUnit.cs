/*
 * Holds inspector-set references to one takeover-list row's logo, texts and buttons, which MnA
 * fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MnAUnit : MonoBehaviour
{
    public Image imageLogo;

    public Button buttonView;

    public Text textCompanyName;
    public Text textAirplane;
    public Text textRoute;
    public Text textPassenger;
    public Text textCargo;
    public Text textProfit;
    public Button buttonBuy;
}
