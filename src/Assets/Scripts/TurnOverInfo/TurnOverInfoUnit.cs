using UnityEngine;
using UnityEngine.UI;
using Etc.Utility.StringUtility;

/*
 * TurnOverInfoUnit.cs
 * - TurnOverInfoUnit prefab의 정보 표시용 컴포넌트
 */

public class TurnOverInfoUnit : MonoBehaviour {

	/// <summary>
	/// This class only holds references and sets no values itself.
	/// </summary>
	public Image imageIcon;
	public Text textMessage;
	public Text textAddMessage;

}
