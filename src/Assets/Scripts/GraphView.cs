/*
 * Plots rows of gl.GraphData as line charts with Vectrosity, with a frame, a zero axis, tick
 * marks, and value and month labels scaled to the screen. The constructor creates the two axis
 * labels, 5 Y labels and 10 X labels on VectorLine.canvas once. A caller then sets the public
 * fields and calls drawGraph. drawGraph finds the data range, rounds it to a grid maximum, maps
 * values to y around a zero line, and builds one VectorLine per frame edge, tick and segment. It
 * draws them all and then clears its list, and each call rewrites the text and positions of the
 * same labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using System.Collections.Generic;

public class GraphView : MonoBehaviour
{
    /// <summary>
    /// Holds the lines built in one drawGraph call and is emptied once they are drawn.
    /// </summary>
    private List<VectorLine> line_list;

	private Text labelXLabel;
	private Text labelYLabel;
	private Text[] labelXGrid;
	private Text[] labelYGrid;

	private Canvas mother;

	[HideInInspector]
	public Color line_color;
	[HideInInspector]
	public Color frame_color;
	[HideInInspector]
	public string x_axis_label;
	[HideInInspector]
	public string y_axis_label;
	[HideInInspector]
	public float line_width;
	[HideInInspector]
	public float frame_width;
	/// <summary>
	/// The first GraphData row to plot; lines rows are plotted from here, each with x_points
	/// columns.
	/// </summary>
	[HideInInspector]
	public int start_array_idx;
	[HideInInspector]
	public int lines;
	[HideInInspector]
	public int x_points;
	[HideInInspector]
	public int x_grid_gap;
    /// <summary>
    /// Zero makes drawGraph derive the grid maximum from the data; any other value is used as the
    /// grid maximum directly.
    /// </summary>
    public long y_max_value = 0;
    private long y_grid_max_value, y_grid_min_value;
    private Vector2 position;
	private float average_ratio = 1.0f;

    public GraphView()
    {
        // The mean of the width and height scales against 1280x960: 1920x1080 gives (1.5 + 1.125)
        // / 2 = 1.3125, which scales font sizes and line widths.
        average_ratio = (Screen.width / 1280.0f + Screen.height / 960.0f) / 2.0f;
        // Fixed label counts: drawGraph places up to 10 X labels and 5 Y labels, so x_points /
        // x_grid_gap must not exceed 10.
        labelXGrid = new Text[10];
        labelYGrid = new Text[5];
        line_list = new List<VectorLine>();
        mother = VectorLine.canvas;
        
        GameObject coordinate_label_prefab = Resources.Load<GameObject>("Prefabs/Graph/Coordinate Label");
        GameObject coordinate_label1 = (GameObject) Instantiate(coordinate_label_prefab);
        GameObject coordinate_label2 = (GameObject) Instantiate(coordinate_label_prefab);
        coordinate_label1.transform.SetParent(mother.transform);
        coordinate_label2.transform.SetParent(mother.transform);

        labelXLabel = coordinate_label1.GetComponent<Text>();
        labelYLabel = coordinate_label2.GetComponent<Text>();
        labelXLabel.rectTransform.anchoredPosition = new Vector2(0, 0);
        labelYLabel.rectTransform.anchoredPosition = new Vector2(0, 0);
        labelXLabel.rectTransform.localScale = new Vector3(1, 1, 1);
        labelYLabel.rectTransform.localScale = new Vector3(1, 1, 1);
        labelXLabel.fontSize = (int) (labelXLabel.fontSize * average_ratio);
        labelYLabel.fontSize = (int) (labelYLabel.fontSize * average_ratio);
        coordinate_label1 = null;
        coordinate_label2 = null;
        coordinate_label_prefab = null;

        coordinate_label_prefab = Resources.Load<GameObject>("Prefabs/Graph/Y Grid Label");
        for (int i = 0; i < labelYGrid.Length; i++)
        {
            labelYGrid[i] = ((GameObject)Instantiate(coordinate_label_prefab)).GetComponent<Text>();
            labelYGrid[i].rectTransform.SetParent(mother.transform);
            labelYGrid[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            labelYGrid[i].rectTransform.localScale = new Vector3(1, 1, 1);
            labelYGrid[i].name = "Label Y Grid";
            labelYGrid[i].fontSize = (int)(labelYGrid[i].fontSize * average_ratio);
        }
        coordinate_label_prefab = null;

        coordinate_label_prefab = Resources.Load<GameObject>("Prefabs/Graph/X Grid Label");
        for (int i = 0; i < labelXGrid.Length; i++)
        {
            labelXGrid[i] = ((GameObject)Instantiate(coordinate_label_prefab)).GetComponent<Text>();
            labelXGrid[i].rectTransform.SetParent(mother.transform);
            labelXGrid[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            labelXGrid[i].rectTransform.localScale = new Vector3(1, 1, 1);
            labelXGrid[i].name = "Label X Grid";
            labelXGrid[i].fontSize = (int)(labelXGrid[i].fontSize * average_ratio);
        }
        coordinate_label_prefab = null;
    }

    public void drawGraph(Global gl, RectTransform rt)
    {
        float width_ratio = Screen.width / 1280.0f;
        float height_ratio = Screen.height / 960.0f;

		// For make Rect instance
        Vector3[] corner = new Vector3[4];
        corner[0] = new Vector3(rt.rect.xMin, rt.rect.yMin, 0);
        corner[1] = new Vector3(rt.rect.xMin, rt.rect.yMax, 0);
        corner[2] = new Vector3(rt.rect.xMax, rt.rect.yMin, 0);
        corner[3] = new Vector3(rt.rect.xMax, rt.rect.yMax, 0);
        // GetWorldCorners overwrites all four entries in the order bottom-left, top-left,
        // top-right, bottom-right.
        rt.GetWorldCorners(corner);
        // Width is top-right x minus bottom-left x; height is top-right y minus bottom-right y.
        Rect graph_rect = new Rect(corner[0].x, corner[0].y, corner[2].x - corner[0].x, corner[2].y - corner[3].y);

        position = corner[0];
        // The frame is inset by 40 and 30 scaled pixels at the sides, and by 70 from the upper
        // edge and 60 from the lower edge. frame_y_min sits near the upper edge and frame_y_max
        // near the lower one.
        float frame_x_min = position.x + 40.0f * width_ratio;
        float frame_x_max = position.x + graph_rect.width - 30.0f * width_ratio;
        float frame_y_min = position.y + graph_rect.height - 70.0f * height_ratio;
        float frame_y_max = position.y + 60.0f * height_ratio;

        // Scans every plotted value, so GraphData needs rows start_array_idx to start_array_idx +
        // lines - 1 and at least x_points columns.
        long min_value = gl.GraphData[start_array_idx, 0];
        long max_value = gl.GraphData[start_array_idx, 0];
        for (int i = start_array_idx; i < start_array_idx + lines; i++)
        {
            for (int j = 0; j < x_points; j++)
            {
                if (gl.GraphData[i, j] > max_value)
                    max_value = gl.GraphData[i, j];
                if (gl.GraphData[i, j] < min_value)
                    min_value = gl.GraphData[i, j];
            }
        }

        // If max_value is under 100, we set max_value as 100
        if (max_value < 100)
            max_value = 100;

        if (y_max_value == 0)
        {
            // Multiplies by ten until the power passes max_value, then steps back one power. For
            // 3456 that gives 1000, and the rounding below makes 4000. The floored 100 gives 100,
            // then 200, and an exact 3000 still becomes 4000.
            y_grid_max_value = 10;

            // Calculate the max_value of the grid
            for (int i = 0; i < 20; i++)
            {
                if (max_value < y_grid_max_value)
                {
                    y_grid_max_value = (long)(y_grid_max_value * 0.1);
                    break;
                }
                y_grid_max_value *= 10;
            }

            // Calculate the max_value of the grid
            y_grid_max_value = (max_value / y_grid_max_value + 1) * y_grid_max_value;
        }
        else
        {
            y_grid_max_value = y_max_value;
        }

        // Positive data starts the axis at zero; otherwise the lowest value becomes the grid
        // minimum.
        if (min_value > 0)
            y_grid_min_value = 0;
        else
            y_grid_min_value = min_value;


        // Calculate the ratio of the wrt., [(frame_y_min - frame_y_max) * y_grid_max_value / (y_grid_max_value - y_grid_min_value)] + frame_y_max = zero_line_y
        float zero_line_y = ((frame_y_min - frame_y_max) * (y_grid_max_value) / (y_grid_max_value - y_grid_min_value)) + frame_y_max;

        // Gives each point an equal slot; points are drawn at slots 1 to x_points, so the last one
        // falls on frame_x_max.
        float x_offset = (frame_x_max - frame_x_min) / (float) x_points;
        // A value equal to y_grid_max_value is drawn this far from the zero line, so in the midway
        // case it reaches frame_y_min.
        float y_offset = frame_y_min - zero_line_y;

        labelXLabel.text = x_axis_label;
        labelXLabel.rectTransform.position = new Vector2(frame_x_max - 30.0f * width_ratio, zero_line_y);
        labelXLabel.rectTransform.anchoredPosition = new Vector2(labelXLabel.rectTransform.anchoredPosition.x, labelXLabel.rectTransform.anchoredPosition.y + 16.0f * height_ratio);
        labelYLabel.text = y_axis_label;
        labelYLabel.rectTransform.position = new Vector2(frame_x_min, frame_y_min - 40.0f * height_ratio);
        labelYLabel.rectTransform.anchoredPosition = new Vector2(labelYLabel.rectTransform.anchoredPosition.x, labelYLabel.rectTransform.anchoredPosition.y + 30);

        // Draw frame lines
        Vector2[] points = new Vector2[2];
        frame_width *= average_ratio;
        // Using the value itself as the maximum only raises widths below 1 up to 1.
        frame_width = Mathf.Clamp(frame_width, 1, frame_width);
        points[0] = new Vector2(frame_x_min, frame_y_min);
        points[1] = new Vector2(frame_x_min, frame_y_max);
        line_list.Add(new VectorLine("Frame Line X", points, null, frame_width, LineType.Continuous));
        line_list[0].SetColor(frame_color);

        points[0] = new Vector2(frame_x_min, zero_line_y);
        points[1] = new Vector2(frame_x_max + 5.0f * width_ratio, zero_line_y);
        line_list.Add(new VectorLine("Frame Line Y", points, null, frame_width, LineType.Continuous));
        line_list[1].SetColor(frame_color);

        // Draw X grid lines
        int last_label_idx = 0;
        // One tick every x_grid_gap points: 12 points with a gap of 3 give ticks at points 3, 6, 9
        // and 12, using labels 0 to 3; the remaining labels are hidden.
        for (int i = 0; i < (x_points / x_grid_gap); i++)
        {
            points[0] = new Vector2(frame_x_min + (i + 1) * x_grid_gap * x_offset, zero_line_y);
            points[1] = new Vector2(frame_x_min + (i + 1) * x_grid_gap * x_offset, zero_line_y - 6.0f * height_ratio);
            line_list.Add(new VectorLine("X Grid", points, null, 2, LineType.Continuous));

            labelXGrid[i].rectTransform.position = new Vector2(frame_x_min + (i + 1) * x_grid_gap * x_offset, zero_line_y - 10.0f * height_ratio);
            last_label_idx++;
        }

        for (int i = last_label_idx; i < labelXGrid.Length; i++)
        {
            labelXGrid[i].gameObject.SetActive(false);
        }

        // Draw Y grid lines
        for (int i = -2; i < 3; i++)
        {
            // Candidate levels lie at -1, -0.5, 0, 0.5 and 1 times y_offset from the zero line. A
            // level is kept only above frame_y_max, and skipped levels get empty label text.
            if (zero_line_y - y_offset * 0.5f * i > frame_y_max)
            {
                points[0] = new Vector2(frame_x_min, zero_line_y - y_offset * 0.5f * i);
                points[1] = new Vector2(frame_x_min - 6.0f * width_ratio, zero_line_y - y_offset * 0.5f * i);
                line_list.Add(new VectorLine("Y Grid", points, null, 2, LineType.Continuous));
                if (i == 0)
                    labelYGrid[i + 2].text = "0";
                else
                    labelYGrid[i + 2].text = getConversionValue(-1 * (y_grid_max_value / 2) * i);
                labelYGrid[i + 2].rectTransform.position = new Vector2(frame_x_min - 10.0f * width_ratio, zero_line_y - y_offset * 0.5f * i);
            }
            else
            {
                labelYGrid[i + 2].text = string.Empty;
            }
        }
        // The month of the last point, 1 to 12; a remainder of 0 means December of the previous
        // year.
        int tmp_month = (gl.TurnNum % 12) + 1 - 1; // Subtract 1 as considering the first label
        int tmp_year = 1960 + (gl.TurnNum / 12);
        if (tmp_month == 0)
        {
            tmp_month = 12;
            tmp_year--;
        }

        int serving_label_num = x_points;
        // With fewer points than one gap, the month is advanced to where a full gap would end, and
        // four points are labeled.
        if (x_points < x_grid_gap)
        {
            for (int i = x_points; i < x_grid_gap; i++)
            {
                tmp_month++;
                if (tmp_month == 13)
                {
                    tmp_month = 1;
                    tmp_year++;
                }
            }
            serving_label_num = 4;
        }

        // Walks back one month per point and labels every x_grid_gap-th point: 12 points, gap 3
        // and month 2 give labels 2 with its year, 11, 8 and 5.
        for (int i = serving_label_num; i > 0; i--)
        {
            if (i % x_grid_gap == 0)
            {
                // A month within the first gap of a year also shows its two-digit year, made by
                // removing the first two digits.
                if (tmp_month <= x_grid_gap)
                {
                    string str = tmp_year.ToString();
                    str = str.Remove(0, 2);
                    labelXGrid[i / x_grid_gap - 1].text = string.Format("{0}/{1}'", tmp_month, str);
                } else
                {
                    labelXGrid[i / x_grid_gap - 1].text = tmp_month.ToString();
                }
            }
            tmp_month--;
            if (tmp_month == 0)
            {
                tmp_month = 12;
                tmp_year--;
            }
        }

        // Draw Graph line
        line_width *= average_ratio;
        line_width = Mathf.Clamp(line_width, 1, line_width);
        for (int i = start_array_idx; i < start_array_idx + lines; i++)
        {
            Color graph_line_color;
            // With several lines, the color follows the absolute GraphData row index: rows 0 to 3
            // are fixed, and later rows share one color.
            if (lines == 1)
                graph_line_color = line_color;
            else if (i == 0)
                graph_line_color = new Color(128.0f / 255.0f, 128.0f / 255.0f, 255.0f / 255.0f, 1);
            else if (i == 1)
                graph_line_color = new Color(128.0f / 255.0f, 255.0f / 255.0f, 128.0f / 255.0f, 1);
            else if (i == 2)
                graph_line_color = new Color(255.0f / 255.0f, 128.0f / 255.0f, 128.0f / 255.0f, 1);
            else if (i == 3)
                graph_line_color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 128.0f / 255.0f, 1);
            else
                graph_line_color = new Color(128.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 1);

            // Each segment is its own VectorLine between consecutive points, with y = zero_line_y
            // + value / y_grid_max_value * y_offset.
            points[0] = new Vector2(frame_x_min + x_offset, zero_line_y + ((float)gl.GraphData[i, 0] / (float)y_grid_max_value) * y_offset);
            for (int j = 1; j < x_points; j++)
            {
                points[1] = new Vector2(frame_x_min + x_offset * (j + 1), zero_line_y + ((float)gl.GraphData[i, j] / (float)y_grid_max_value) * y_offset);

                line_list.Add(new VectorLine("Graph Line", points, null, line_width, LineType.Continuous));
                line_list[line_list.Count - 1].SetColor(graph_line_color);

                points[0] = points[1];
            }
        }

        // Draw completely list item lines
        foreach (VectorLine element in line_list)
        {
            element.Draw();
        }

        line_list.Clear();

        // Keeps the line canvas at sorting order -5, behind canvases with a higher order.
        if (VectorLine.canvas.sortingOrder != -5)
            VectorLine.canvas.sortingOrder = -5;
    }

    /// <summary>
    /// The unit comes from the grid maximum, so all labels share it, and the quotient is truncated:
    /// with a maximum of 4000, 2500 shows as 2K.
    /// </summary>
    private string getConversionValue(long value)
    {
        string result;
        if (y_grid_max_value >= 1000000000000)
            result = ((int)(value / 1000000000000)).ToString() + "T";
        else if (y_grid_max_value >= 1000000000)
            result = ((int)(value / 1000000000)).ToString() + "B";
        else if (y_grid_max_value >= 1000000)
            result = ((int)(value / 1000000)).ToString() + "M";
        else if (y_grid_max_value >= 1000)
            result = ((int)(value / 1000)).ToString() + "K";
        else
            result = ((int)value).ToString();
        return result;
    }
}
