/*
 * Holds the UI references for one row of a route list: cities, distance, plane, schedule, fare,
 * satisfaction, passengers, occupancy, profit, and images for codeshare, variations and
 * promotions.
 */
using UnityEngine;
using UnityEngine.UI;
using Etc.Classes.Lang;
using gen;

public class RouteListUnit : MonoBehaviour
{

	public Text textCity0;
	public Text textCity1;
	public Text textDistance;
	public Text textPlane;
	public Text textSchedule;
	public Text textFare;
	public Text textSatisfaction;
	public Text textPassenger;
	public Text textOccupancy;
	public Text textProfit;
	public Image imageCodeshare;
	public Image imagePassengerVariation;
	public Image imageOccupancyVariation;
	public Image imageProfitVariation;
	public Image imagePromotion0;
	public Image imagePromotion1;
}
