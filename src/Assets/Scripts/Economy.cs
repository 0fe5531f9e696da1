/*
 * Advances the world economy once a month on SceneLoader.gl: the growth rate with occasional
 * economic crises, the fuel price with occasional oil crises, and up to two disaster cities with
 * their demand loss. Each crisis works as a small state machine timed by turns since its start
 * turn. News goes out when a crisis starts and when it ends.
 */
using UnityEngine;
using System; // C# system libraries

// 세계 경제 : 경제 성장률(연율, 도시 지수에 매달 /12 로 반영), 경제 위기, 기름값, 재해 도시
public class Economy : MonoBehaviour
{
    const float BaseGrowth = 0.04f;         // 평상시 연 성장률
    const float BaseFuelGrowth = 0.001f;    // 평상시 기름값 월 상승률
    const float BaseFuelPrice = 120f;       // 1960년 기름값 ($K / Mℓ)

    // 경제 위기 : 시작 -> 하락기(CrisisFallingPeriod) -> 바닥(CrisisBottomPeriod) -> 회복 (뉴스 11 침체, 10 호황)
    public static void UpdateEconomyGrowth()
    {
        Global gl = SceneLoader.gl;

        if (gl.EconomyCrisis == 0)
        {
            // Outside a crisis, growth drifts 10% of the way toward 4% a month, plus noise of up
            // to ±0.004.
            gl.EconomyGrowth += (BaseGrowth - gl.EconomyGrowth) * 0.1f + UnityEngine.Random.Range(-0.004f, 0.004f);

            // A crisis can start only more than 60 turns after the last one began, and then with a
            // 1 in 150 chance. The integer Range upper bound is exclusive, so the fall lasts 4 to
            // 10 turns and the bottom 6 to 18.
            if (gl.TurnNum - gl.CrisisStartTurn > 60 && UnityEngine.Random.Range(0, 150) == 0)
            {
                gl.EconomyCrisis = 1;
                gl.CrisisStartTurn = gl.TurnNum;
                gl.CrisisFallingPeriod = UnityEngine.Random.Range(4, 11);
                gl.CrisisBottomPeriod = UnityEngine.Random.Range(6, 19);
                Info.AddNewNews(11, 0, 0, 0, gl.TurnNum + 1);
            }
        }
        else
        {
            int passed = gl.TurnNum - gl.CrisisStartTurn;
            // The fall cuts 1.5 points a month, and the bottom pulls growth 30% of the way toward
            // -5%. Afterward the crisis flag clears and the normal drift brings growth back.
            if (passed < gl.CrisisFallingPeriod)
                gl.EconomyGrowth -= 0.015f;
            else if (passed < gl.CrisisFallingPeriod + gl.CrisisBottomPeriod)
                gl.EconomyGrowth += (-0.05f - gl.EconomyGrowth) * 0.3f;
            else
            {
                gl.EconomyCrisis = 0;
                Info.AddNewNews(10, 0, 0, 0, gl.TurnNum + 1);
            }
        }

        // Growth is always kept within ±10% a year.
        gl.EconomyGrowth = Mathf.Clamp(gl.EconomyGrowth, -0.1f, 0.1f);
    }

    // 기름값 : 완만한 상승 + 변동, 석유 위기 시 급등 후 진정 (뉴스 8 급등, 9 하락)
    public static void UpdateFuelPrice()
    {
        Global gl = SceneLoader.gl;

        // A missing price is rebuilt from the base compounded over every turn; e.g. turn 120 gives
        // 120 * 1.001^120, about 135.3.
        if (gl.FuelPrice <= 0) gl.FuelPrice = BaseFuelPrice * Mathf.Pow(1 + BaseFuelGrowth, gl.TurnNum);
        if (gl.FuelCrisis == 0 && gl.FuelPriceGrowth == 0) gl.FuelPriceGrowth = BaseFuelGrowth;

        if (gl.FuelCrisis == 0)
        {
            gl.FuelPriceGrowth += (BaseFuelGrowth - gl.FuelPriceGrowth) * 0.2f + UnityEngine.Random.Range(-0.002f, 0.002f);

            // An oil crisis rises for 3 to 8 turns at 6 to 12% a month, then falls 1 to 4% a month
            // until three times the rising period has passed. Growth is then reset to the base
            // rate.
            if (gl.TurnNum - gl.FuelCrisisStartTurn > 60 && UnityEngine.Random.Range(0, 180) == 0)
            {
                gl.FuelCrisis = 1;
                gl.FuelCrisisStartTurn = gl.TurnNum;
                gl.FuelCrisisRisingPeriod = UnityEngine.Random.Range(3, 9);
                Info.AddNewNews(8, 0, 0, 0, gl.TurnNum + 1);
            }
        }
        else
        {
            int passed = gl.TurnNum - gl.FuelCrisisStartTurn;
            if (passed < gl.FuelCrisisRisingPeriod)
                gl.FuelPriceGrowth = UnityEngine.Random.Range(0.06f, 0.12f);
            else if (passed < gl.FuelCrisisRisingPeriod * 3)
                gl.FuelPriceGrowth = UnityEngine.Random.Range(-0.04f, -0.01f);
            else
            {
                gl.FuelCrisis = 0;
                gl.FuelPriceGrowth = BaseFuelGrowth;
                Info.AddNewNews(9, 0, 0, 0, gl.TurnNum + 1);
            }
        }

        // Each month adds ±1.5% noise, and the price stays between 60 and 2400.
        gl.FuelPrice *= 1 + gl.FuelPriceGrowth + UnityEngine.Random.Range(-0.015f, 0.015f);
        gl.FuelPrice = Mathf.Clamp(gl.FuelPrice, BaseFuelPrice * 0.5f, BaseFuelPrice * 20f);
    }

    // 재해 : 진행 중인 재해는 매달 회복, 가끔 새 재해 (도시와 가장 가까운 도시 두 곳; 뉴스 화면에 재해 항목이 없어 뉴스는 없음)
    // DisasterCityDownRate : 그 도시 수요 감소율
    public static void SelectDisasterCity()
    {
        Global gl = SceneLoader.gl;

        for (int k = 0; k < 2; k++)
        {
            if (gl.DisasterCity[k] < 0) continue;
            // A disaster's demand loss shrinks 20% a month and is cleared below 5%; e.g. 0.3 drops
            // under 0.05 after 9 months.
            gl.DisasterCityDownRate[k] *= 0.8f;
            if (gl.DisasterCityDownRate[k] < 0.05f)
            {
                gl.DisasterCity[k] = -1;
                gl.DisasterCityDownRate[k] = 0;
            }
        }

        // A new disaster comes only when both slots are free, with a 1 in 40 chance.
        if (gl.DisasterCity[0] >= 0 || gl.DisasterCity[1] >= 0) return;
        if (UnityEngine.Random.Range(0, 40) != 0) return;

        int start = UnityEngine.Random.Range(0, Global.CityNum);
        int city = -1;
        // The search starts at a random index and wraps around to the first selected, existing
        // city.
        for (int i = 0; i < Global.CityNum; i++)
        {
            int c = (start + i) % Global.CityNum;
            if (gl.CitySelection[c] == 1 && gl.City[c].exist == 1) { city = c; break; }
        }
        if (city < 0) return;

        int near = -1;
        int near_dist = int.MaxValue;
        for (int c = 0; c < Global.CityNum; c++)
        {
            if (c == city || gl.CitySelection[c] != 1 || gl.City[c].exist != 1) continue;
            int d = gl.GetDistance(city, c);
            if (d < near_dist) { near_dist = d; near = c; }
        }
        // The nearest other selected city gets half the loss. With no such city, the same city
        // fills both slots.
        if (near < 0) near = city;

        float rate = UnityEngine.Random.Range(0.3f, 0.7f);
        gl.DisasterCity[0] = city;
        gl.DisasterCityDownRate[0] = rate;
        gl.DisasterCity[1] = near;
        gl.DisasterCityDownRate[1] = rate * 0.5f;
    }
}
