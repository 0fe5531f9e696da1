/*
 * Holds the inspector references for one competitor row, which CompetitorList fills in
 * UpdateScrollView.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompetitorListUnit : MonoBehaviour
{
    public Image imageCodeShare;
    public Text textCompany;
    public Text textPlane;
    public Text textSchedule;
    public Text textFare;
    public Text textSatisfaction;
    public Text textOccupancy;
    public Text textPassenger;
    public Text textProfit;
}
