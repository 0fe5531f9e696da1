using UnityEngine;
using System; // C# system libraries
using System.Diagnostics;

public class TurnOverMgr : MonoBehaviour
{
    /// <summary>
    /// Advances the game by one turn by running every simulation step in a fixed order, each
    /// reading results written by earlier steps through the shared Global state. time_pass is used
    /// only by the income and expense step.
    /// </summary>
    public static void TurnOver(int time_pass)
    {
        Global gl = SceneLoader.gl;

        // The stopwatch is restarted after each step, so every "Sorting Time" log line reports
        // only the step just before it.
        Stopwatch sw = Stopwatch.StartNew();

        //Call AI Player
        for (int i = gl.PlayerNum; i < gl.TotalPlayerNum; i++)
        {
            // AI players occupy indices PlayerNum up to TotalPlayerNum - 1, and those whose
            // running is 0 are skipped.
            if (gl.User[i].running == 0) continue;
            // AI players act before any recalculation, so their moves are counted in this turn's
            // results.
            AIPlayer.DoAIPlayer(i); // AI turn over
        }

        String s = "Sorting Time 1: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Function.MakeArrayIndex(); // Array Idx 구하기
        s = "Sorting Time 2: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Route.FindCompetitorRoute(); // 도시 간 경쟁 노선 집계
        s = "Sorting Time 3: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Info.DeleteOldAlarm();
        Info.DeleteOldNews(); // Delete Old News
        s = "Sorting Time 4: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Plane.CheckPlaneDoubleUse(); // 비행기 중복 사용 검사
        s = "Sorting Time 5: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // Route schedules are set here before satisfaction, passenger and profit are calculated.
        Route.CalcRouteSchedule();
        s = "Sorting Time 6: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Economy.UpdateEconomyGrowth(); // 금리, 경제 새로 계산
        s = "Sorting Time 7: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Economy.UpdateFuelPrice(); // 기름값 새로 계산
        s = "Sorting Time 8: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        City.UpdateBusiTourLevel(); // 비즈니스 관광 지수 새로 계산
        s = "Sorting Time 9: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Economy.SelectDisasterCity(); // 재해 도시 선정
        s = "Sorting Time 10: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // process plane accident
        Plane.MakePlaneAccident();
        s = "Sorting Time 11: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Plane.CheckPlaneExist(); // 비행기 존재 검사
        s = "Sorting Time 12: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Plane.CheckPlaneDangling(); // 비행기 하나만 항공기 1,2,3,4에 지정되어있는거 제외
        s = "Sorting Time 13: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 비행기 항공기별 배치 검사
        Plane.CheckPlaneWrongAssign();
        s = "Sorting Time 14: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Plane.CheckStopoverRoute(); // Stopover 노선 검사, 실패 시 해제
        s = "Sorting Time 15: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 취역중이지 않는 비행기로 된 노선의 비행기 기종 업데이트
        Plane.CheckCurrentRunningPlaneModel();
        s = "Sorting Time 16: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Route.CheckFare(); // 요금이 유동범위 내에 있는지 체크
        s = "Sorting Time 17: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Airport.CheckSubBiz(); // 허브, 노선 공항 부속업 체크
        s = "Sorting Time 18: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Airport.CheckSlotNum(); // 보유 슬롯 검사
        s = "Sorting Time 19: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 여객기Route 만족도
        Route.CalcRouteOverollSatisfaction();
        s = "Sorting Time 20: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 여객기Route 만족도 Minus
        Route.CalcRouteSatisfactionMinus();
        s = "Sorting Time 21: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 승객 수 계산
        for (int i = 0; i < 2; i++)
        {
            // 승객 수 계산
            Passenger.CalcPassengerNum(i);
        }
        s = "Sorting Time 22: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // Route 별 점유율 및 탑승객 수 계산
        Route.CalcRouteOccupancy();
        s = "Sorting Time 23: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // Route의 수익 계산
        Route.CalcRouteProfit();
        s = "Sorting Time 24: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // Route 이전data 복사
        Route.CopyPreviousRouteData();
        s = "Sorting Time 25: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 총 종업원 수 갱신
        Company.UpdateEmployeeNum();
        s = "Sorting Time 26: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 공항 건설 작업 (순서 바뀌면 안됨)
        Airport.ProcessAirportBuild();
        s = "Sorting Time 27: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 카운터 사용률 갱신
        Airport.CalcOfficeCounterUseRate();
        s = "Sorting Time 28: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // CPU 카운터 및 사무소 수 변경
        if (gl.TurnNum - (gl.StartTurnNum + gl.TimePassing * 12) >= 12)
        {
            // Runs only once TurnNum is at least 12 turns past StartTurnNum + TimePassing * 12;
            // with StartTurnNum 0 and TimePassing 2, that is from TurnNum 36 on.
            Airport.UpdateAIOfficeCounter();
        }
        s = "Sorting Time 29: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 비행기 만족도 및 중고기일 경우 가격 계산
        Plane.UpdatePlaneSatisfactionAndValue();
        s = "Sorting Time 30: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Plane.UpdatePlaneLifetime(); // 비행기 수명 갱신
        s = "Sorting Time 31: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Plane.ProcessLifetimeEndPlane(); // 퇴역 비행기 처리 (만료비행기, 지정된 비행기 정비 완료) 
        s = "Sorting Time 32: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Plane.MakePlaneAlarm(); // 비행기 정비 경고 처리
        s = "Sorting Time 33: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // Route 일정 횟수 계산 ( 항공기 개수가 바뀌었을 수 있으므로 다시 실행 )
        Route.CalcRouteSchedule();
        s = "Sorting Time 34: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 공항 청구 비용 계산 (consume)
        Airport.CalcAirportIncome();
        s = "Sorting Time 35: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 분기 수입, 지출 계산
        Company.CalcIncomeAndExpense(time_pass);
        s = "Sorting Time 36: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 회사명 갱신, 기업가치, 서비스 수준 갱신
        Company.CalcCompanyNameValueServiceLevel();
        s = "Sorting Time 37: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 비행기 주문 상태 업데이트
        Plane.UpdatePlaneOrderStatus();
        s = "Sorting Time 38: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 회사의 캐시량 계산 ( 수입에 대한 캐시 )
        Company.UpdateCompanyCash();
        s = "Sorting Time 39: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 회사의 회사 가치 갱신
        Company.UpdateCompanyValue();
        s = "Sorting Time 40: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 임금 인상 도전 여부 결정, 성공, 실패 처리
        Company.CheckSalaryRising();
        s = "Sorting Time 41: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 회사들의 파산 처리
        Company.CheckBankruptcy();
        s = "Sorting Time 42: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 공항에 배치된 유저 슬롯 수 계산
        Airport.CountUsersUsedSlot();
        s = "Sorting Time 43: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        User.UpdateUserHistory();
        s = "Sorting Time 44: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 유저들의 순위 변경
        User.UpdateUserRank();
        s = "Sorting Time 45: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // AI 유저 레벨 변경 // Mission 완료된 Level
        User.CheckAILevelUp();
        s = "Sorting Time 46: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // M&A 실행 여부 결정 회사 인수 합병
        User.CheckMnACompany();
        s = "Sorting Time 47: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 경제 역사 갱신
        Info.UpdateEconomyHistory();
        s = "Sorting Time 48: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // 공항 full 채워져 있는지 확인 , 혼잡도 체크
        Airport.CheckAirportFull();
        s = "Sorting Time 49: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();


        Airport.UpdateAirportInfo(); // 공항별 정보 갱신
        s = "Sorting Time 50: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        Airport.CountAirportUsedSlot(); // 공항 슬롯 수 계산
        s = "Sorting Time 51: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();

        // TurnNum is raised only after every per-turn step, so those steps all see the turn being
        // closed, while the end check below uses the new number.
        gl.TurnNum++;

        // Once the new TurnNum reaches EndTurnNum, no new cities, airplanes or city events are
        // generated and IsEndTurn stays set.
        if (gl.TurnNum < gl.EndTurnNum)
        {
            City.OpenNewCity();
            Plane.SearchNewAirplane();
            City.SearchCityEvent();
            gl.IsEndTurn = false;
        }
        else
        {
            UnityEngine.Debug.Log("Ending Flag On");
            gl.IsEndTurn = true;
        }
        s = "Sorting Time 52: ";
        UnityEngine.Debug.Log(s + sw.Elapsed);
        sw = Stopwatch.StartNew();
    }

    /// <summary>
    /// Per-turn follow-up after TurnOver: an autosave every SavePeriod turns and a refresh of the
    /// displayed date.
    /// </summary>
    public static void TurnOverProcess()
    {
        Global gl = SceneLoader.gl;

        // Saves to slot 5 on turns 1, 1 + SavePeriod, 1 + 2 * SavePeriod and so on; with
        // SavePeriod 4 that is turns 1, 5, 9. SavePeriod must not be zero, since integer modulo by
        // zero throws.
        if ((gl.TurnNum - 1) % gl.SavePeriod == 0) //save manager
            TextFileMgr.SaveGameSlot(5);

        // Runs after the save check, on every call.
        SceneLoader.MainButtonMgr.UpdateDate();
    }
}
