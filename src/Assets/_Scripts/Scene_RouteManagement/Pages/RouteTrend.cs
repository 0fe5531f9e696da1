/*
 * Fills a route trend page for the route at SceneLoader.gl.Route[CompanyIndex][SelectedRoute].
 * Start first sets the localized labels, then the current profit, occupancy and passenger or cargo
 * figures, each with an arrow showing how it compares with an earlier history entry. After a short
 * coroutine wait it copies thirteen history values per measure into the shared
 * SceneLoader.gl.GraphData and draws three line graphs. All data is read from, or written to, the
 * global SceneLoader.gl object, and history index 0 holds the current value. Close removes the
 * graph canvas and then the page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Etc.Classes.Lang;

/// <summary>
/// Every figure comes from the same route entry, so its profit and passenger histories must hold at
/// least HISTORY_NUM (13) values: updateGraph reads indexes 0 to 12, and updateView may read index
/// 12.
/// </summary>
public class RouteTrend : MonoBehaviour
{   
    // 상수 정의 ////////////////////////////////////////////////////////////////////////////
    const int HISTORY_NUM = 13; // 데이터 히스토리 개수

    // UI 정의 ////////////////////////////////////////////////////////////////////////////
    public Text textTitle; // 노선 트랜드
    public Text textProfitText; // 수익:
    /// <summary>
    /// updateView sets this to profit[0] run through Currency.currency, wrapped as "$" and "K";
    /// profit values are held in thousands, which is why updateGraph multiplies them by 1000.
    /// </summary>
    public Text textProfit; // 기존몹 / 현재 $1.34M
    /// <summary>
    /// One Image serves both directions: updateView swaps in spriteArrowUp or spriteArrowDown, and
    /// hides the image when the value has not changed.
    /// </summary>
    public Image imageProfitVariation; // 금일 수익과 전일 수익 + - 그림 (파일은 1가지)
    public Text textProfitVariation; // 금일 수익과 전일의 수익 차이
    public Text textOccupancyText; // 점유율:
    public Text textOccupancy; // 점유율 수치
    public Image imageOccupancyVariation; // 금일 점유율 수치과 전일 점유율 수치 + - 그림 (파일은 1가지)
    public Text textOccupancyVariation; // 금일 점유율 수치과 전일 점유율 수치의 차이

    public Text textPassengerText; // 인원:
    public Text textPassenger; // 인원 수치
    public Image imagePassengerVariation; // 금일 인원과 전일 인원 + - 그림 (파일은 1가지)
    public Text textPassengerVariation; // 금일 인원과 전일 인원의 차이

    /// <summary>
    /// On cargo routes updateView replaces this image's sprite with spriteCargo; whether it is
    /// shown is decided last, by ClassCheck[0].
    /// </summary>
    public Image imageEcoState; // 이코노미 클래스 On / Off 이미지
    public Text textEcoPer; // 이코노미 클래스 점유율
    public Image imageBusState; // 비즈니스 클래스 On / Off 이미지
    public Text textBusPer; // 비즈니스 클래스 점유율
    public Image imageFirstState; // 퍼스트 클래스 On / Off 이미지
    public Text textFirstPer; // 퍼스트 클래스 점유율

    public Text textProfitGraphText; // 수익
    public Text textOccupancyGraphText; // 점유율
    public Text textPassengerGraphText; // 인원

    public Image imageProfitGraph; // 수익 그래프 표시할 패널
    public Image imageOccupancyGraph; // 점유율 그래프 표시할 패널
    public Image imagePassengerGraph; // 인원 그래프 표시할 패널

    // 리소스 스프라이트 연결 /////////////////////////////////////////////////////////////
    public Sprite spriteArrowUp; // 증가 화살표
    public Sprite spriteArrowDown; // 감소 화살표
    public Sprite spriteCargo; // 화물

    ////////////////////////////////////////////////////////////////////////////////////////
    void Start()
    {
        // Labels and current figures are filled at once, and the graphs wait for the Init
        // coroutine.
        updateText();
        updateView();

        StartCoroutine(Init());
    }
    
    IEnumerator Init()
    {
        // Waits 0.01 seconds of scaled game time, so the graphs are built only after Start has
        // returned; while Time.timeScale is 0 this wait does not end.
        yield return new WaitForSeconds(0.01f);
        updateGraph();
    }

    void updateText()
    {
        // When SceneLoader.gl is missing, nothing is filled and the labels keep the text they
        // already had.
        if (SceneLoader.gl == null) return;

        // The table name is built from the language number: with Language 1, the second argument
        // is "routemanagement_1".
        Lang _Lang = new Lang("language", "routemanagement_" + SceneLoader.gl.Language.ToString());
        textTitle.text = _Lang.getString("route_trend");
        textProfitText.text = _Lang.getString("profit");
        textProfitGraphText.text = _Lang.getString("profit"); // 수익
        textOccupancyText.text = _Lang.getString("occupancy");
        textOccupancyGraphText.text = _Lang.getString("occupancy"); // 점유율
        _Lang = null;
    }

    void updateView()
    {
        if (SceneLoader.gl == null) return;

        // A classify of 0 counts as a passenger route and any other value as cargo. The passenger
        // or cargo label is set here from hard-coded strings for languages 0 to 7, and any other
        // language number leaves both labels unchanged.
        if (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].classify == 0)
        {
            // 인원
            if (SceneLoader.gl.Language == 0) { textPassengerText.text = "Passenger:"; textPassengerGraphText.text = "Passenger"; }
            else if (SceneLoader.gl.Language == 1) { textPassengerText.text = "승객 :"; textPassengerGraphText.text = "승객"; }
            else if (SceneLoader.gl.Language == 2) { textPassengerText.text = "Pasajero :"; textPassengerGraphText.text = "Pasajero"; }
            else if (SceneLoader.gl.Language == 3) { textPassengerText.text = "Passagier :"; textPassengerGraphText.text = "Passagier"; }
            else if (SceneLoader.gl.Language == 4) { textPassengerText.text = "乘客 :"; textPassengerGraphText.text = "乘客"; }
            else if (SceneLoader.gl.Language == 5) { textPassengerText.text = "乗客 :"; textPassengerGraphText.text = "乗客"; }
            else if (SceneLoader.gl.Language == 6) { textPassengerText.text = "乘客 :"; textPassengerGraphText.text = "乘客"; }
            else if (SceneLoader.gl.Language == 7) { textPassengerText.text = "Пассажиры :"; textPassengerGraphText.text = "Пассажиры"; }

            imageEcoState.gameObject.SetActive(true);
            imageBusState.gameObject.SetActive(true);
            imageFirstState.gameObject.SetActive(true);
        }        
        else
        {
            // Besides the cargo labels, this branch swaps the economy image's sprite to
            // spriteCargo.
            if (SceneLoader.gl.Language == 0) { textPassengerText.text = "Cargo:"; textPassengerGraphText.text = "Cargo"; }
            else if (SceneLoader.gl.Language == 1) { textPassengerText.text = "화물:"; textPassengerGraphText.text = "화물"; }
            else if (SceneLoader.gl.Language == 2) { textPassengerText.text = "Carga:"; textPassengerGraphText.text = "Carga"; }
            else if (SceneLoader.gl.Language == 3) { textPassengerText.text = "Fracht:"; textPassengerGraphText.text = "Fracht"; }
            else if (SceneLoader.gl.Language == 4) { textPassengerText.text = "貨物:"; textPassengerGraphText.text = "貨物"; }
            else if (SceneLoader.gl.Language == 5) { textPassengerText.text = "貨物:"; textPassengerGraphText.text = "貨物"; }
            else if (SceneLoader.gl.Language == 6) { textPassengerText.text = "货物:"; textPassengerGraphText.text = "货物"; }
            else if (SceneLoader.gl.Language == 7) { textPassengerText.text = "Груз:"; textPassengerGraphText.text = "Груз"; }

            imageEcoState.sprite = spriteCargo;
            imageEcoState.gameObject.SetActive(false); // Eco 클래스는 화물을 의미한다.
            imageBusState.gameObject.SetActive(false);
            imageFirstState.gameObject.SetActive(false);
        }

        // These three checks run after either branch and override its SetActive calls: a
        // ClassCheck entry of 0 hides that class image, and any other value shows it. A cargo
        // route therefore still shows the cargo icon when ClassCheck[0] is non-zero.
        if (SceneLoader.gl.ClassCheck[0] == 0) imageEcoState.gameObject.SetActive(false);
        else imageEcoState.gameObject.SetActive(true);

        if (SceneLoader.gl.ClassCheck[1] == 0) imageBusState.gameObject.SetActive(false);
        else imageBusState.gameObject.SetActive(true);

        if (SceneLoader.gl.ClassCheck[2] == 0) imageFirstState.gameObject.SetActive(false);
        else imageFirstState.gameObject.SetActive(true);

        // 트랜드 표시 인덱스 
        int var = 0;
        // var picks the history entry the current values are compared with: index 1 when
        // IncrementRoutes is 0, and index 12, the last of the 13 entries, for any other setting.
        if (SceneLoader.gl.IncrementRoutes == 0) var = 1; // 일간 = 어제
        else var = 12; // 주간 , 월간 = 지난주 , 저번달

        // 수익과 +- 값 (K단위)
        textProfit.text = "$" + Currency.currency(SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[0]) + "K";

        // Both directions print a positive amount. A rise prints profit[0] − profit[var] with
        // spriteArrowUp in Green, and a fall prints profit[var] − profit[0] with spriteArrowDown
        // in Red. For example, with daily mode, profit[0] = 80 and profit[1] = 95 give −15, so the
        // down arrow shows Currency.currency(15) + "K". An equal value only hides the arrow and
        // leaves the variation text and its colour as they were.
        if (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[0] - SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[var] > 0)
        {
            imageProfitVariation.sprite = spriteArrowUp;
            imageProfitVariation.gameObject.SetActive(true);
            textProfitVariation.text = Currency.currency(SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[0] - SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[var]) + "K";
            textProfitVariation.color = SceneLoader.gl.Green;
        }            
        else if (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[0] - SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[var] < 0)
        {
            imageProfitVariation.sprite = spriteArrowDown;
            imageProfitVariation.gameObject.SetActive(true);
            textProfitVariation.text = Currency.currency(SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[var] - SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[0]) + "K";
            textProfitVariation.color = SceneLoader.gl.Red;
        }
        else imageProfitVariation.gameObject.SetActive(false);

        // 점유율과 +- 값
        textOccupancy.text = Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])).ToString() + "%";
        
        // Occupancy follows the profit pattern, using the value GetRoutePassenger returns when its
        // first argument is true. It compares passenger[0] with passenger[var] and appends "%" to
        // the difference, which is formatted through Currency.currency like the money values.
        if (Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])) - Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var])) > 0)
        {
            imageOccupancyVariation.sprite = spriteArrowUp;
            imageOccupancyVariation.gameObject.SetActive(true);
            textOccupancyVariation.text = Currency.currency(Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])) - Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var]))) + "%";
            textOccupancyVariation.color = SceneLoader.gl.Green;
        }
        else if (Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])) - Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var])) < 0)
        {
            imageOccupancyVariation.sprite = spriteArrowDown;
            imageOccupancyVariation.gameObject.SetActive(true);
            textOccupancyVariation.text = Currency.currency(Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var])) - Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0]))) + "%";
            textOccupancyVariation.color = SceneLoader.gl.Red;
        }
        else imageOccupancyVariation.gameObject.SetActive(false);

        // 인원과 +- 값 (object[i].passenger는 백분율이라서 실인원 구한다.)
        textPassenger.text = Currency.currency(Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])));

        // The same pattern again, using the false form of GetRoutePassenger, whose results are
        // shown as plain numbers with no unit. Each test and each text calls GetRoutePassenger
        // afresh for both entries.
        if (Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])) - Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var])) > 0)
        {
            imagePassengerVariation.sprite = spriteArrowUp;
            imagePassengerVariation.gameObject.SetActive(true);
            textPassengerVariation.text = Currency.currency(Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])) - Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var])));
            textPassengerVariation.color = SceneLoader.gl.Green;
        }
        else if (Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])) - Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var])) < 0)
        {
            imagePassengerVariation.sprite = spriteArrowDown;
            imagePassengerVariation.gameObject.SetActive(true);
            textPassengerVariation.text = Currency.currency(Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[var])) - Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[0])));
            textPassengerVariation.color = SceneLoader.gl.Red;
        }
        else imagePassengerVariation.gameObject.SetActive(false);

        // 클래스별 점유율 표시
        textEcoPer.text = SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].occupancy_class[0].ToString() + "%";
        // occupancy_class indexes 0, 1 and 2 feed the economy, business and first labels, the same
        // order ClassCheck uses for the state images.
        textBusPer.text = SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].occupancy_class[1].ToString() + "%";
        textFirstPer.text = SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].occupancy_class[2].ToString() + "%";
    }
    
    /// <summary>
    /// drawGraph is handed all of SceneLoader.gl together with a row number, and rows 0, 1 and 2 of
    /// GraphData are the ones filled here before any graph is drawn.
    /// </summary>
    void updateGraph()
    {
        // 글로벌 그래프용 데이터 배열에 현재 선택된 노선의 길이만틈 그래프 데이터를 가공해서 밀어 넣는다.
        for (int i = 0; i < HISTORY_NUM; i++)
        {
            // The column is mirrored (12 − i), so the oldest entry, i = 12, lands in column 0 and
            // the current value, i = 0, in column 12. Profit is multiplied by 1000 to turn
            // thousands back into units: a stored profit of 25 becomes 25000.
            SceneLoader.gl.GraphData[0, 12 - i] = SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].profit[i] * 1000;
            // Row 1 gets the true (percentage) form of GetRoutePassenger and row 2 gets the false
            // (count) form, the same two values updateView shows as the current figures.
            SceneLoader.gl.GraphData[1, 12 - i] = Function.GetRoutePassenger(true, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[i]));
            SceneLoader.gl.GraphData[2, 12 - i] = Function.GetRoutePassenger(false, (SceneLoader.gl.Route[SceneLoader.gl.CompanyIndex][SceneLoader.gl.SelectedRoute].passenger[i]));
        }
        
        // Each call draws one line over HISTORY_NUM points on its own panel. Row 0 (profit,
        // Yellow) and row 2 (Green) let the graph pick its y maximum, while occupancy in row 1 is
        // drawn in cyan against a fixed maximum of 100.
        AddGraph(0, 1, SceneLoader.gl.Yellow, 2.5f, Color.white, 2.5f, HISTORY_NUM, 2, "", "", 0, imageProfitGraph); // 마지막 값은 그래프 y축 최대값 문자열이며 0일시 자동으로 최대값으로 표시
        AddGraph(1, 1, new Color(0.0f, 1.0f, 1.0f), 2.5f, Color.white, 2.5f, HISTORY_NUM, 2, "", "", 100, imageOccupancyGraph); // 점유율
        AddGraph(2, 1, SceneLoader.gl.Green, 2.5f, Color.white, 2.5f, HISTORY_NUM, 2, "", "", 0, imagePassengerGraph);
    }

    /// <summary>
    /// Builds a new GraphView on every call and copies each argument onto it unchanged before
    /// drawing into the panel's RectTransform; this component keeps no reference to any GraphView.
    /// </summary>
    void AddGraph(int start_array_idx, int lines, Color line_color, float line_width, Color frame_color, float frame_width, int x_points, int x_grid_gap, string x_axis_label, string y_axis_label, long y_max_value, Image _panel)
    {
        GraphView graphView = new GraphView();
        graphView.start_array_idx = start_array_idx;
        graphView.lines = lines;
        graphView.line_color = line_color;
        graphView.line_width = line_width;
        graphView.frame_color = frame_color;
        graphView.frame_width = frame_width;
        graphView.x_points = x_points;
        graphView.x_grid_gap = x_grid_gap;
        graphView.x_axis_label = x_axis_label;
        graphView.y_axis_label = y_axis_label;
        graphView.y_max_value = y_max_value;
        // Only the row number and the whole global object are passed, so drawGraph depends on
        // updateGraph having filled GraphData first.
        graphView.drawGraph(SceneLoader.gl, _panel.rectTransform);
    }
    
    // 창닫기
    public void Close()
    {
        // The closing sound is played before anything is destroyed.
        SceneLoader.gl.PlaySound_ClosingPage();
        // The Vectrosity VectorLine canvas is destroyed on its own, apart from the page object.
        Destroy(Vectrosity.VectorLine.canvas.gameObject); // UI_Graph 제거
        // Destroying the parent also destroys this object and every sibling under it; Unity
        // carries out both destroys at the end of the current frame.
        Destroy(gameObject.transform.parent.gameObject);
    }
}
