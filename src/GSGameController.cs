/*
 * Runs a colour-matching quiz: a colour name is shown tinted in some colour, and the player
 * left-clicks to claim that name and tint match or right-clicks to claim they differ. StartGame
 * fills the working lists from the fixed table for the chosen difficulty. It then shuffles the
 * name list and the code list separately, so most shown pairs do not match. ShowNextColor takes
 * the front of both lists and, after showing the last entry, refills and reshuffles them. Each
 * click is judged against the fixed name-to-code pairs and logged, and then the next colour
 * appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine; 
using TMPro;

public class GSGameController : MonoBehaviour
{

	public TextMeshPro txt_Color;
	public TextMeshPro txt_Satellite;
	public int nDifficultyLevel = 1;

	/// <summary>
	/// Working queues consumed from the front; index i of the names goes with index i of the codes
	/// only by position, not by meaning.
	/// </summary>
	public List<string> list_Colors;
	public List<string> list_ColorCodes;

	/// <summary>
	/// Fixed tables per difficulty level; each name list lines up with its code list, and each code
	/// is an "R,G,B,A" string with parts from 0 to 255.
	/// </summary>
	List<string> list_CorrectColors_d1 = new List<string> {"Red", "Green", "Blue"};
	List<string> list_CorrectColorCodes_d1 = new List<string> {"255,0,0,255", "0,255,0,255", "0,0,255,255"};

	List<string> list_CorrectColors_d2 = new List<string> {"Red", "Green", "Blue", "Yellow", "Purple", "Cyan"};
	List<string> list_CorrectColorCodes_d2 = new List<string> {"255,0,0,255", "0,255,0,255", "0,0,255,255", "255,255,0,255", "255,0,255,255", "0,255,255,255"};

	List<string> list_CorrectColors_d3 = new List<string> {"Red", "Green", "Blue", "Yellow", "Purple", "Cyan", "Orange", "Pink", "White"};
	List<string> list_CorrectColorCodes_d3 = new List<string> {"255,0,0,255", "0,255,0,255", "0,0,255,255", "255,255,0,255", "255,0,255,255", "0,255,255,255", "255,115,0,255", "255,65,170,255", "255,255,255,255"};

	List<string> list_CorrectColors_d4 = new List<string> {"Red", "Green", "Blue", "Yellow", "Purple", "Cyan", "Orange", "Pink", "White", "Brown", "Gray"};
	List<string> list_CorrectColorCodes_d4 = new List<string> {"255,0,0,255", "0,255,0,255", "0,0,255,255", "255,255,0,255", "255,0,255,255", "0,255,255,255", "255,115,0,255", "255,65,170,255", "255,255,255,255", "105,30,0,255", "80,80,80,255"};

	/// <summary>
	/// Stays false until StartGame, so Update ignores clicks before then.
	/// </summary>
	bool bGameStarted = false;
	
	string sCurrentColorName;
	string sCurrentColorCode;
	string sLastColorName;
	string sLastColorCode;
	



	// Use this for initialization
	void Start ()
	{
		// These lists must exist before StartGame reaches ResetLists.
		list_Colors = new List<string>();
		list_ColorCodes = new List<string>();
	}

	public void StartGame(int nDifficultyIn)
	{
		bGameStarted = true;

		nDifficultyLevel = nDifficultyIn;

		SetupNewGame();

		ShowNextColor();

	}

	public void SetupNewGame()
	{
		ResetLists();

		RandomizeLists();

	}

	public void ResetLists()
	{
		list_Colors.Clear();
		list_ColorCodes.Clear();

		// A difficulty outside 1 to 4 leaves both lists empty.
		if(nDifficultyLevel == 1)
		{
			for(int i=0; i<list_CorrectColors_d1.Count; i++)
			{
				list_Colors.Add(list_CorrectColors_d1[i]);

			}

			for(int j=0; j<list_CorrectColorCodes_d1.Count; j++)
			{
				list_ColorCodes.Add(list_CorrectColorCodes_d1[j]);

			}
		}
		else if(nDifficultyLevel == 2)
		{
			for(int i=0; i<list_CorrectColors_d2.Count; i++)
			{
				list_Colors.Add(list_CorrectColors_d2[i]);

			}

			for(int j=0; j<list_CorrectColorCodes_d2.Count; j++)
			{
				list_ColorCodes.Add(list_CorrectColorCodes_d2[j]);

			}
		}	
		else if(nDifficultyLevel == 3)
		{
			for(int i=0; i<list_CorrectColors_d3.Count; i++)
			{
				list_Colors.Add(list_CorrectColors_d3[i]);

			}

			for(int j=0; j<list_CorrectColorCodes_d3.Count; j++)
			{
				list_ColorCodes.Add(list_CorrectColorCodes_d3[j]);

			}
		}
		else if(nDifficultyLevel == 4)
		{
			for(int i=0; i<list_CorrectColors_d4.Count; i++)
			{
				list_Colors.Add(list_CorrectColors_d4[i]);

			}

			for(int j=0; j<list_CorrectColorCodes_d4.Count; j++)
			{
				list_ColorCodes.Add(list_CorrectColorCodes_d4[j]);

			}
		}

	}

	public void RandomizeLists()
	{
		List<string> list_Temp = new List<string>();

		int nSizeOfColorList = list_Colors.Count;
		// Each pass moves one random remaining entry into the new list, so every entry appears
		// exactly once. The loop count is fixed first because list_Colors shrinks as entries are
		// removed.
		for(int i=0; i<nSizeOfColorList; i++)
		{
			int nRandomNumber = UnityEngine.Random.Range(0, list_Colors.Count);

			list_Temp.Add(list_Colors[nRandomNumber]);
			list_Colors.RemoveAt(nRandomNumber);

		}
		list_Colors.Clear();
		list_Colors = list_Temp;


		List<string> list_TempCode = new List<string>();

		// Codes are shuffled with their own random draws, so they no longer line up with their
		// names.
		int nSizeOfColorCodesList = list_ColorCodes.Count;
		for(int j=0; j<nSizeOfColorCodesList; j++)
		{
			int nRandomNumber = UnityEngine.Random.Range(0, list_ColorCodes.Count);

			list_TempCode.Add(list_ColorCodes[nRandomNumber]);
			list_ColorCodes.RemoveAt(nRandomNumber);

		}
		list_ColorCodes.Clear();
		list_ColorCodes = list_TempCode;
		
	}
	

	public void ShowNextColor()
	{
		// Both branches show the front entry. When it is the last one left, the lists are refilled
		// and reshuffled for the current difficulty, so play never runs out. An empty list at this
		// point throws.
		if(list_Colors.Count > 1)
		{
			string sTempColorName = list_Colors[0];
			string sTempColorCode = list_ColorCodes[0];

			sCurrentColorName = sTempColorName;
			sCurrentColorCode = sTempColorCode;

			// The alpha part is never parsed, so the tint is always opaque; "255,115,0,255" gives
			// 255,115,0.
			int nR = int.Parse(sTempColorCode.Split(',')[0]);
			int nG = int.Parse(sTempColorCode.Split(',')[1]);
			int nB = int.Parse(sTempColorCode.Split(',')[2]);

			txt_Color.color = new Color32((byte)nR, (byte)nG, (byte)nB, (byte)255);
			txt_Color.text = sTempColorName;

			list_Colors.RemoveAt(0);
			list_ColorCodes.RemoveAt(0);
		}
		else
		{
			string sTempColorName = list_Colors[0];
			string sTempColorCode = list_ColorCodes[0];

			sCurrentColorName = sTempColorName;
			sCurrentColorCode = sTempColorCode;

			int nR = int.Parse(sTempColorCode.Split(',')[0]);
			int nG = int.Parse(sTempColorCode.Split(',')[1]);
			int nB = int.Parse(sTempColorCode.Split(',')[2]);

			txt_Color.color = new Color32((byte)nR, (byte)nG, (byte)nB, (byte)255);
			txt_Color.text = sTempColorName;

			list_Colors.RemoveAt(0);
			list_ColorCodes.RemoveAt(0);

			ResetLists();
			RandomizeLists();
		}

		

	}

	void CorrectAnswer()
	{
		Debug.Log("Correct");
	}

	void WrongAnswer()
	{
		Debug.Log("Wrong");
	}

	void PlayerMatchTest(bool bMatchClaim)
	{
		bool bPlayerMatch = false;
		
		
		// bPlayerMatch ends true only when the shown code is the table code for the shown name,
		// for example "Red" with "255,0,0,255".
		if(sCurrentColorName == "Red" && sCurrentColorCode == "255,0,0,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Green" && sCurrentColorCode == "0,255,0,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Blue" && sCurrentColorCode == "0,0,255,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Yellow" && sCurrentColorCode == "255,255,0,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Purple" && sCurrentColorCode == "255,0,255,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Cyan" && sCurrentColorCode == "0,255,255,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Orange" && sCurrentColorCode == "255,115,0,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Pink" && sCurrentColorCode == "255,65,170,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "White" && sCurrentColorCode == "255,255,255,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Brown" && sCurrentColorCode == "105,30,0,255")
		{
			bPlayerMatch = true;
		}
		
		if(sCurrentColorName == "Gray" && sCurrentColorCode == "80,80,80,255")
		{
			bPlayerMatch = true;
		}
		
		
		// The answer counts as right when the claim agrees with the truth, so right-clicking
		// (false) on a mismatched pair is correct.
		if(bMatchClaim == bPlayerMatch)
		{
			CorrectAnswer();
		}
		else
		{
			WrongAnswer();
		}
		
		
		
		ShowNextColor();
		
	}
	


	// Update is called once per frame
	void Update ()
	{
		if(bGameStarted)
		{
			// The left button claims a match and the right button claims a mismatch; if both go
			// down in the same frame, the left one wins.
			if(Input.GetMouseButtonDown(0))
			{
				PlayerMatchTest(true);
			}
			else if(Input.GetMouseButtonDown(1))
			{
				PlayerMatchTest(false);
			}
		}
	}
}
