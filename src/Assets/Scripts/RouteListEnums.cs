/// <summary> 노선 목록 종류 (gl.RouteListType): 전체, 경쟁, 독점, 경유 </summary>
public enum ROUTE_TYPE { ALL, COMPETITION, DIRECT, STOPOVER, LAST }

/// <summary> 노선의 경유 구간 (route.stop_over) </summary>
public enum STOPOVER { OFF = 0, FIRST = 1 }

/// <summary> 회사 인덱스: 0은 플레이어 </summary>
public enum STATUS { PLAYER = 0 }

/// <summary> 노선 목록 정렬 버튼 (gl.RouteListSortBy - 1) </summary>
public enum SORT_BY { ARRIVAL, DISTANCE, AIRCRAFT, SATISFACTION, CLASSIFY, OCCUPANCY, PROFIT }

/// <summary> gl.Language 값 </summary>
public enum LANG { ENG = 0, ES = 2, JA = 5 }
