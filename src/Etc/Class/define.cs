/// <summary> 비행기 상태 값 (PlaneListDetail) </summary>
public static class define {
	public const int None = 0;
	public const int ON = 1;
	public const int OFF = 0;
}
