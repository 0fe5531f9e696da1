using UnityEngine;


using UnityEngine.UI;
using UnityEngine.Events; 
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using TGlib;
using Etc;
using Etc.Classes;
using System.Xml.XPath;
using Vectrosity;

using DG.Tweening;


/// <summary>
/// View holder for one airport row; references are assigned in the inspector.
/// </summary>
public class AirportListUnit : MonoBehaviour {
	
	public Text textCity;			// 공항 위치
	public Text textAirport;		// 공항 이름
	public Text textOwned;			// 점유 슬롯
	public Text textUnused;			// 미점유 슬롯
	public Text textRequest;		// 이용 요청 슬롯
	public Text textCounter;		// 카운터 이용률
	public Text textOffice;			// 사무실 이용률


	/// <summary>
	/// Unity's serialized inspector array overrides this three-element default.
	/// </summary>
	public Image[] imageIcons = new Image[3];
}
