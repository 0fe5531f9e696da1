/// <summary> 좌석 등급 </summary>
public enum SEAT_CLASS { ECONOMY_CLASS, BUSINESS_CLASS, FIRST_CLASS }

/// <summary> 리스 가능 여부 (Data/airplane 7열) </summary>
public enum LEASING_TYPE { LEASING_FALSE = 0 }

/// <summary> 회사 인덱스: 0은 플레이어 </summary>
public enum Owner { ME = 0 }

/// <summary> 메세지 팝업 타입 (showMessageBox의 type) </summary>
public class MSGBOX {
	public const int ONLY_OK = 1;
	public const int YESNO = 3;
}

/// <summary> gl.Language 값 (0 English, 2 Spanish, 프랑스어는 없음) </summary>
public class GameLanguage {
	/// <summary>
	/// These values and the Language class below share the gl.Language numbering.
	/// Global.LanguageDataReInit branches on the same raw numbers 0 to 7, so a change here must be
	/// matched there.
	/// </summary>
	public const int ENGLISH = 0;
	public const int STR_SPANISH = 2;
	public const int STR_FRENCH = 8;
}

/// <summary> gl.Language 값 </summary>
public class Language {
	public const int English = 0;
	public const int TraditionalChinese = 4;
	public const int SimplifiedChinese = 6;
}

/// <summary> 저장 데이터 관리 </summary>
public class SaveDataManager {
	/// <summary> 슬롯 요청시 함께 요청하는 시설 (gl.CheckSlotRequestSub 인덱스) </summary>
	public enum SLOT_SUB { COUNTER, OFFICE, CARGO }
}
