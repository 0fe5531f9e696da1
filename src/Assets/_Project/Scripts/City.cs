/*
 * Per-turn city updates as static methods on SceneLoader.gl: a random chance to open a city, news
 * for events 8 turns ahead, and growth of business and tourism levels. Those levels are scaled by
 * each city's development_rate, which a random development phase raises in steps.
 */
using UnityEngine;
using System;

public class City : MonoBehaviour {
	public const int LevelLimit = 999;
	
	static public void OpenNewCity(){
		Global gl = SceneLoader.gl;
		
		System.Random random = new System.Random();
		// Next(0, 5) returns 0–4, so a city opens on about one call in five.
		int check = random.Next(0, 5);
		
		if (check==0){
			int n=random.Next(0, Global.CityNum);
			// Starting from a random city and wrapping round, at most CityNum cities are tried,
			// and the first unopened, selected one opens.
			for (int i=0; i<Global.CityNum; i++){
				if (gl.City[n].exist == 0 && gl.CitySelection[n]==1){
					gl.City[n].exist = 1;
					Info.AddNewNews(13, n, 0, 0, gl.TurnNum+1);
					break;
				}
				n=(n+1) % Global.CityNum;
			}
		}
	}	
	
	static public void SearchCityEvent(){
		Global gl = SceneLoader.gl;
		
		// Exactly 100 event entries are scanned, and a news id of event_idx+3 goes out 8 turns
		// before each event starts.
		for (int i=0; i<100; i++){
			if (gl.gameEvent[i].city_idx >= 0 && gl.gameEvent[i].start_turn==gl.TurnNum+8){
				if (gl.CitySelection[gl.gameEvent[i].city_idx]==1 && gl.City[gl.gameEvent[i].city_idx].exist==1){
					Info.AddNewNews(gl.gameEvent[i].event_idx+3, gl.gameEvent[i].city_idx, gl.gameEvent[i].start_turn, gl.gameEvent[i].period, gl.TurnNum+1);
				}
			}
		}
	}

	static public void UpdateBusiTourLevel(){
		Global gl = SceneLoader.gl;
		System.Random random = new System.Random();
		float trand;
		// EconomyGrowth is spread over 12 steps: a growth of 0.03 adds 0.0025 per call.
		float temp = gl.EconomyGrowth/12.0f;
		
		for (int i=0; i<Global.CityNum; i++){
			// Noise is (0..20 − 10)*0.001, so between −0.01 and +0.01.
			trand=(random.Next(0, 21)-10)*0.001f;
			gl.City[i].busi_level_pre*=(1+temp+trand); 
			trand=(random.Next(0, 21)-10)*0.001f;
			gl.City[i].tour_level_pre*=(1+temp+trand);
			if (gl.City[i].busi_level_pre>999) gl.City[i].busi_level_pre=999;
			if (gl.City[i].tour_level_pre>999) gl.City[i].tour_level_pre=999;
		}
		
		for (int i=0; i<Global.CityNum; i++){
			if (gl.City[i].developing==1){
				// Development advances 0.012–0.028 per call and stops at 1.
				trand=(random.Next(0, 9)+6)*0.002f; 
				gl.City[i].development_rate+=trand;
				if (gl.City[i].development_rate>1){
					gl.City[i].development_rate=1;
					gl.City[i].developing=0;
				}
			}
			// The visible levels are the base levels scaled by development_rate.
			gl.City[i].tour_level=gl.City[i].tour_level_pre*gl.City[i].development_rate;
			gl.City[i].busi_level=gl.City[i].busi_level_pre*gl.City[i].development_rate;
		}
		
		int check=random.Next(0, 5);
		if (check==0){
			int n=random.Next(0, Global.CityNum);
			for (int i=0; i<Global.CityNum; i++){
				if (gl.CitySelection[n]==1 && gl.City[n].exist==1 && gl.City[n].developing==0 && gl.City[n].development_rate<0.9f){
					gl.City[n].developing=1;
					Info.AddNewNews(12, n, 0, 0, gl.TurnNum+1);
					break;
				}
				n=(n+1) % Global.CityNum;
			}
		}
	} 
}
