/*
 * Searches selectable cities by name, or airports by code, as the user types, then hands the
 * matching indices to the result scroll view. In Korean mode a single initial consonant matches
 * every city whose name starts with that consonant. The search category is a toggle kept on the
 * scroll view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CitySearch : BaseObject
{
	public InputField		input_search;
	public CitySearchScrollView	cssv;
	public Image			image_search_symbol;
	public Sprite[]			sprite_search_symbol;

	/// <summary>
	/// Reused buffer of matches: city indices for a name search, city index times 10 for an airport
	/// search.
	/// </summary>
	List<int>				index_list;

	void Start()
	{
		index_list = new List<int>();

		// Input is enabled except during the tutorial.
		if(gl == null)
		{
			input_search.enabled = true;
		}
		else if(gl != null)
		{
			if (!gl.TutorialOn) {
				input_search.enabled = true;
			}
		}
	}

	public void OnChangeSearchCategory()
	{
		if(gl != null)
		{
			gl.PlaySound_NextButton();
		}
		
		// Toggles between name search (0) and airport-code search (1), swaps the icon, and hides
		// old results.
		if(cssv.SearchCategory == 0)
		{
			cssv.SearchCategory = 1;
			image_search_symbol.sprite = sprite_search_symbol[0];
		}
		else
		{
			cssv.SearchCategory = 0;
			image_search_symbol.sprite = sprite_search_symbol[1];
		}

		cssv.gameObject.SetActive(false);
	}

	public void OnInputFinished()
	{
		// index_list is null until Start runs.
		if(gl == null || index_list == null)
		{
			Debug.LogError("글로벌 오브젝트를 찾을 수 없음");
			return;
		}

		// Empty input hides the results.
		if(input_search.text == string.Empty)
		{
			cssv.gameObject.SetActive(false);
			return;
		}

		int search_count = 0;

		string temp_str_search = input_search.text;
		// Lowercases both the input and the candidates, so matching ignores case.
		temp_str_search = temp_str_search.ToLower();

		index_list.Clear();

		for(int i=0; i<Global.CityNum; i++)
		{
			// Cities whose CitySelection entry is 0 are never listed.
			if(gl.CitySelection[i] == 0)	continue;

			switch(cssv.SearchCategory)
			{
			case 0:
				string city_name = gl.City[i].name.ToLower();
				// In Korean mode, a first character in the code range 12593..12622 compares by
				// initial consonant instead of by prefix.
				if(gl.Language == 1 && temp_str_search[0] >= 12593 && temp_str_search[0] <= 12622)
				{
					if(IsContainHangeulPhoneme(temp_str_search[0], city_name[0]) == true)
					{
						index_list.Add(i);
						search_count++;
					}
				}
				else if(city_name.Contains(temp_str_search) == true && city_name.StartsWith(temp_str_search) == true)
				{
					index_list.Add(i);
					search_count++;
				}
				break;
			case 1:
				// Airports are listed only if the city exists and its airport level is not
				// negative.
				if(gl.City[i].exist == 0)
					break;
				if(gl.AirportInfo[i].level <0)
					break;
				string airport_code = gl.AirportInfo[i].code.ToLower();
				if(airport_code.StartsWith(temp_str_search) == true)
				{
					// Stored as index times 10, e.g. city 7 becomes 70.
					index_list.Add(i*10);
					search_count++;
				}
				break;
			default: break;
			}
		}

		if(search_count == 0)
		{
			cssv.gameObject.SetActive(false);
		}
		else
			cssv.gameObject.SetActive(true);

		// Called even with no results, so the scroll view's list follows the new count.
		cssv.ResetScrollList(search_count, index_list);
	}

	/// <summary>
	/// Maps a consonant to the first syllable of its block. Per Unicode, syllables start at 44032
	/// ('가') and each initial consonant covers 588 of them, so integer division gives the initial
	/// consonant.
	/// </summary>
	bool IsContainHangeulPhoneme(char search, char city)
	{
		switch(search)
		{
		case 'ㄱ' : search = '가'; break;
		case 'ㄲ' : search = '까'; break;
		case 'ㄴ' : search = '나'; break;
		case 'ㄷ' : search = '다'; break;
		case 'ㄸ' : search = '따'; break;
		case 'ㄹ' : search = '라'; break;
		case 'ㅁ' : search = '마'; break;
		case 'ㅂ' : search = '바'; break;
		case 'ㅃ' : search = '빠'; break;
		case 'ㅅ' : search = '사'; break;
		case 'ㅆ' : search = '싸'; break;
		case 'ㅇ' : search = '아'; break;
		case 'ㅈ' : search = '자'; break;
		case 'ㅉ' : search = '짜'; break;
		case 'ㅊ' : search = '차'; break;
		case 'ㅋ' : search = '카'; break;
		case 'ㅌ' : search = '타'; break;
		case 'ㅍ' : search = '파'; break;
		// Any other character maps to the '하' block.
		default : search = '하'; break;
		}
		
		if((search - 44032)/588 == (city - 44032)/588)
			return true;
		
		return false;
	}
}
