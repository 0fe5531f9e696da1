using UnityEngine;
using System.Collections.Generic;

/// <summary> 첫 씬의 "GameManager" 오브젝트: 씬이 바뀌어도 남아 게임의 시작과 로그아웃을 맡습니다. </summary>
public class GameManager : MonoBehaviour {

	private static GameManager instance;

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// 새 게임 시작 (RegisterCompany.OnNext): 공항 정보, 허브 슬롯, AI 회사, 튜토리얼, 시간 경과를 준비하고 GameMain 을 엽니다
	public void NextFromRegisterCompanyVC() {
		Global gl = SceneLoader.gl;
		int hub = gl.MainCity[0];

		// 공항 슬롯 수와 사용료, 기름값과 경제 기록의 첫 값
		Airport.UpdateAirportInfo();
		Economy.UpdateFuelPrice();
		Info.UpdateEconomyHistory();

		// 플레이어 허브 : 슬롯 50 (CheckSlotNum 의 여유 한도), 카운터, 사무소
		gl.UserAirport[0, hub].owned_slot = Mathf.Min(50, gl.AirportInfo[hub].total_slot);
		gl.UserAirport[0, hub].counter = gl.UserAirport[0, hub].office = 1;

		// AI 회사 : 겹치지 않는 이름, 고른 도시 중 공항이 있는 허브 (플레이어와 다른 곳), 플레이어와 같은 자금, 로고, 색
		// (running 은 DataReInit 이 모두 1 로 둠)
		List<string> names = new List<string>(gl.CompanyNamePool);
		List<int> hubs = new List<int>();
		for (int c = 0; c < Global.CityNum; c++)
			if (c != hub && gl.CitySelection[c] == 1 && gl.City[c].exist == 1 && gl.AirportInfo[c].level >= 0) hubs.Add(c);
		for (int i = gl.PlayerNum; i < gl.TotalPlayerNum; i++) {
			int n = Random.Range(0, names.Count), h = Random.Range(0, hubs.Count);
			gl.CompanyName[i] = names[n];
			names.RemoveAt(n);
			gl.MainCity[i] = hubs[h];
			if (hubs.Count > 1) hubs.RemoveAt(h);
			gl.CompanyCash[i] = gl.CompanyValue[i] = gl.CompanyCash[0];
			gl.CompanyLogoIndex[i] = Random.Range(0, 199);
			gl.User[i].ai_character = Random.Range(0, 2);
			for (int p = 0; p < 8; p++)
				for (int k = 0; k < 3; k++) gl.CompanyPlaneColor[i, p, k] = Random.Range(0, 256);
		}
		Airport.CountAirportUsedSlot();

		// 튜토리얼 : 끝내거나 건너뛰지 않은 게임 (TutorialDone 0) 이면 켬
		gl.TutorialOn = gl.TutorialDone == 0;

		// 첫 달 결과 화면이 비교할 시작 현금과 가치 (이후는 TurnOver 가 매달 기록)
		User.UpdateUserHistory();

		// 시간 경과 : 플레이어가 시작하기 전 TimePassing 년 동안 AI 만 운영 (TurnOver(1) 은 플레이어 회사를 계산하지 않음)
		for (int t = 0; t < gl.TimePassing * 12 && gl.TurnNum < gl.EndTurnNum; t++)
			TurnOverMgr.TurnOver(1);

		Application.LoadLevel("GameMain");
		Application.LoadLevelAdditive("Airport");
	}

	/// <summary> 로그아웃: 타이틀로 돌아갑니다. (저장과 데이터 초기화는 부르는 쪽에서 합니다) </summary>
	public void logOut() {
		Application.LoadLevel("Title");
	}
}
