using UnityEngine;
using System; // C# system libraries

// 뉴스, 알람, 경제 기록
// gl.News : 최신 뉴스가 [0], NewsNum 개 (최대 30). gl.Alarm : 최신 알람이 [0].
// msg 번호와 arg는 NewsScrollView / AlarmVC 가 읽는 대로 (예: 뉴스 21 = arg[0] 회사, 알람 13 = arg[0] 도시0*1000+도시1, arg[1] 기종)
public class Info : MonoBehaviour
{
    /// <summary>
    /// News and alarms at or before TurnNum - 12 are removed, so with TurnNum 30 anything from turn
    /// 18 or earlier goes.
    /// </summary>
    const int KeepTurns = 12;   // 1년 지난 뉴스, 알람은 지움
    const int AlarmMax = 100;

    public static void AddNewAlarm(int msg, int a0, int a1, int a2, int turn)
    {
        Global gl = SceneLoader.gl;

        // 매달 반복되는 같은 알람 (카운터 부족 등)은 하나만 두고 날짜를 갱신
        int id = 0;
        // Walks backwards so RemoveAt skips nothing. A repeat from this or the previous turn is
        // dropped and re-added at the front with the new turn. The new idx is one above the
        // highest idx among the alarms kept.
        for (int i = gl.Alarm.Count - 1; i >= 0; i--)
        {
            Global.alarm a = gl.Alarm[i];
            if (a.msg_index == msg && a.arg[0] == a0 && a.arg[1] == a1 && a.arg[2] == a2 && turn - a.turn <= 1)
                gl.Alarm.RemoveAt(i);
            else if (a.idx > id) id = a.idx;
        }

        Global.alarm n = new Global.alarm();
        n.idx = id + 1;
        n.msg_index = msg;
        n.arg = new int[3] { a0, a1, a2 };
        n.turn = turn;
        // Newest is first, so trimming from the end drops the oldest past AlarmMax.
        gl.Alarm.Insert(0, n);

        while (gl.Alarm.Count > AlarmMax) gl.Alarm.RemoveAt(gl.Alarm.Count - 1);
        gl.AlarmNum = gl.Alarm.Count;
        gl.IsNewAlarm = true;
    }

    public static void AddNewNews(int msg, int a0, int a1, int a2, int turn)
    {
        Global gl = SceneLoader.gl;

        // Only an identical item from the same turn counts as a duplicate.
        for (int i = 0; i < gl.NewsNum; i++)
        {
            Global.news o = gl.News[i];
            if (o.msg_index == msg && o.turn == turn && o.arg[0] == a0 && o.arg[1] == a1 && o.arg[2] == a2)
                return;
        }

        // 한 칸씩 뒤로 밀고 [0]에 넣음 (가득 차면 가장 오래된 뉴스가 빠짐)
        int size = gl.News.Length;
        // The last slot's object is reused as the new [0]. Without it, [0] and [1] would share one
        // object after the shift.
        Global.news n = gl.News[size - 1];
        for (int i = size - 1; i > 0; i--) gl.News[i] = gl.News[i - 1];
        gl.News[0] = n;

        n.msg_index = msg;
        // An unused slot may have no arg array yet.
        if (n.arg == null || n.arg.Length < 3) n.arg = new int[3];
        n.arg[0] = a0; n.arg[1] = a1; n.arg[2] = a2;
        n.arg_str = string.Empty;
        n.turn = turn;

        if (gl.NewsNum < size) gl.NewsNum++;
        if (gl.NewNewsCount < gl.NewsNum) gl.NewNewsCount++;
    }

    public static void DeleteOldAlarm()
    {
        Global gl = SceneLoader.gl;
        gl.Alarm.RemoveAll(a => a.turn <= gl.TurnNum - KeepTurns);
        gl.AlarmNum = gl.Alarm.Count;
        if (gl.AlarmNum == 0) gl.IsNewAlarm = false;
    }

    public static void DeleteOldNews()
    {
        Global gl = SceneLoader.gl;
        // Kept news moves forward in order. Swapping rather than copying keeps every slot a
        // separate object.
        int w = 0;
        for (int i = 0; i < gl.NewsNum; i++)
        {
            if (gl.News[i].turn <= gl.TurnNum - KeepTurns) continue;
            if (w != i)
            {
                Global.news t = gl.News[w];
                gl.News[w] = gl.News[i];
                gl.News[i] = t;
            }
            w++;
        }
        gl.NewsNum = w;
        if (gl.NewNewsCount > gl.NewsNum) gl.NewNewsCount = gl.NewsNum;
    }

    // 경제 기록 (최근 60개월) : 세계 여행 지수 (도시 비즈니스+관광 지수 평균), 기름값
    public static void UpdateEconomyHistory()
    {
        Global gl = SceneLoader.gl;

        // FuelPriceHistory is shifted using TravelerHistory's length, so it must be at least as
        // long.
        for (int i = gl.TravelerHistory.Length - 1; i > 0; i--)
        {
            gl.TravelerHistory[i] = gl.TravelerHistory[i - 1];
            gl.FuelPriceHistory[i] = gl.FuelPriceHistory[i - 1];
        }

        float sum = 0;
        int count = 0;
        for (int i = 0; i < Global.CityNum; i++)
        {
            if (gl.CitySelection[i] != 1 || gl.City[i].exist != 1) continue;
            sum += gl.City[i].busi_level + gl.City[i].tour_level;
            count++;
        }

        // Each city's busi+tour is averaged over selected existing cities, so 80 and 60 give 70.
        // With no such city the value is 0.
        gl.TravelerHistory[0] = count > 0 ? sum / count : 0;
        gl.FuelPriceHistory[0] = gl.FuelPrice;
    }
}
