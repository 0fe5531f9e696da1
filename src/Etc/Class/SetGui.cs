/*
 * Both helpers forward to SetButton, which only sets Button.interactable and leaves the button's
 * other state unchanged.
 */
using UnityEngine.UI;

/// <summary> 버튼 활성/비활성 설정 </summary>
public static class SetGui {

	public static void SetButton(Button button, bool enable) {
		button.interactable = enable;
	}

	public static void SetButtonEnable(Button button) {
		SetButton(button, true);
	}

	public static void SetButtonDisable(Button button) {
		SetButton(button, false);
	}
}
