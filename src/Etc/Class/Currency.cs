/// <summary> 금액 표시 형식 (단위: $K) </summary>
public static class Currency {

	/// <summary> 세 자리마다 쉼표: 1234567 -> "1,234,567" </summary>
	public static string currency(long value) {
		return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary> 단위를 붙인 금액: 1234567 -> "1,234,567K" </summary>
	public static string currencyL(long value) {
		return currency(value) + "K";
	}
}
