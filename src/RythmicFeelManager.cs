/*
 * Runs a rhythm mini-game over a metronome. Once StartPlay sets a tempo, Update ticks a beat every
 * 60/bpm seconds, records mouse clicks, and judges each beat slot by how close the latest click
 * fell to the latest beat. Each hit plays animations and a tone; a run of amountOfAnswersNeeded
 * hits calls ActivateRF. ActivateRF switches objects, signals PlayMaker FSMs and has GameManager
 * skip satellites by an amount taken from levelValues. Time-scale requests from ScaleTime wait
 * until the next beat tick, and the whole loop only runs when a save-data flag or forcePlay is
 * set.
 */
using LanvoLix;
using HutongGames.PlayMaker;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RythmicFeelManager : MonoBehaviour
{
	/// <summary>
	/// Holds the most recently awakened instance; other scripts reach the manager through it.
	/// </summary>
	public static RythmicFeelManager main;

	public int amountOfAnswersNeeded = 4;
	public List<float> beatTimes = new List<float>();
	public List<float> beatTimesTest = new List<float>();
	public float playerBPM;
	public float bpm;

	[Header("Answers")]
	public List<bool> actualClicksOnBeat = new List<bool>();
	public List<bool> clickAnswers = new List<bool>();
	public List<bool> clicksOnBeat = new List<bool>();
	public List<float> clickTimes = new List<float>();
	public float rfLevel = 3;

	/// <summary>
	/// Pending time-scale request: ScaleTime sets it and the next beat tick applies it, so speed
	/// changes land on the beat.
	/// </summary>
	bool scaleTimeBuffer = false;
	float wantedScaleTime = 0.2f;

	public bool playtestAudio = false;
	public bool isRFActive = false;

	public AudioClip testAudio;
	public bool forcePlay;

	[Header("Level")]
	public int level;

	public List<int> levelValues = new List<int>();

	[Header("Audios")]
	public AudioClip correctAnswer;
	public AudioClip correctAnswer14;
	public AudioClip correctAnswer15;
	public AudioClip incorrectAnswer;

	public GameObject objectToActivate;

	public int correctAnswersInARow;
	public bool play;
	private float lastTimePlayed;

    private AudioSource audioSource;
    public float answerGracePeriod;
	public float timeStarted;
	public float playerTestTimeStarted;

    public AudioSource musicSource;
	public GameObject mainFSM;
	public AudioSource regionAudioSource;
	public GameObject skillsGO;
	public GameObject tvGO;
	public GameObject rfFSM;
	public Animator bytesAnim;
	public Animator timerAnim;
	public Animator satAnim;
	private bool seqAnim;

	private void Awake()
	{
		main = this;
		audioSource = GetComponent<AudioSource>();

		wantedScaleTime = Time.timeScale;
    }

	private void OnEnable()
	{
		beatTimes.Clear();
		clickAnswers.Clear();
		correctAnswersInARow = 0;
	}

	public void ScaleTime(float _scaleTime)
	{
        Debug.Log(string.Format("{0}", Time.realtimeSinceStartup));
        wantedScaleTime = _scaleTime;
        scaleTimeBuffer = true;
    }

	public void ApplyScaleTimeBuffer()
	{
		Debug.Log(string.Format("{0}", Time.realtimeSinceStartup));
        Time.timeScale = wantedScaleTime;
		// Audio pitch follows the time scale, so the music speeds up and slows down along with
		// gameplay.
		musicSource.pitch = wantedScaleTime;
		regionAudioSource.pitch = wantedScaleTime;
		scaleTimeBuffer = false;
	}

	private void Update()
	{
		if (!SaveLoadManager.main.gameSaveData.rythmicFeelOn && !forcePlay)
		{
			return;
		}

		if (play)
		{
			// Beat n is due at timeStarted + n*60/bpm. At 120 bpm the third tick (count 2) fires
			// once Time.time passes timeStarted + 1.0, less a quarter of a frame.
			if (timeStarted + ((60 / bpm) * beatTimes.Count) <= Time.time - (Time.deltaTime / 4))
			{
				PlayBpmSound();
				lastTimePlayed = Time.time;
				beatTimes.Add(lastTimePlayed);

				if (scaleTimeBuffer)
				{
					ApplyScaleTimeBuffer();
                }
			}
			// Each beat slot is judged once half the grace period has passed after its due time,
			// by comparing the latest beat with the latest click. With no clicks yet, the click
			// time counts as 0, so the slot is judged off the beat.
			if (timeStarted + ((60 / bpm) * clicksOnBeat.Count) <= Time.time - (answerGracePeriod/2))
			{
				bool onBeat = Mathf.Abs(lastTimePlayed - (clickTimes.Count == 0 ? 0 : clickTimes[clickTimes.Count - 1])) <= answerGracePeriod;
				clicksOnBeat.Add(onBeat);
				actualClicksOnBeat.Add(onBeat);
				if (onBeat)
				{
					PlayCorrectAnswer();
				}
				else
				{
					PlayIncorrectAnswer();
				}
			}
			// Clicks are not recorded while isRFActive is set.
			if (!isRFActive)
			{
				RecordClick();
			}
		}
	}

	public int GetAmountOfLastRightAnswers()
	{
		int result = 0;
		// Counts the unbroken run of hits ending at the newest entry, looking back at most
		// amountOfAnswersNeeded entries; with 4 needed, [T,F,T,T] gives 2.
		for (int i = clicksOnBeat.Count - (clicksOnBeat.Count >= amountOfAnswersNeeded ? amountOfAnswersNeeded : clicksOnBeat.Count); i < clicksOnBeat.Count; i++)
		{
			if (clicksOnBeat[i])
			{
				result++;
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}

	public void RecordClick()
	{
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			// The first click after StartPlay sets the origin time for beatTimesTest.
			if(play && playerTestTimeStarted == 0)
			{
				playerTestTimeStarted = Time.time;
			}
			beatTimesTest.Add(Time.time - playerTestTimeStarted);
			// Clicks per minute since the first click; the first click itself gives 0.
			playerBPM = beatTimesTest.Count > 1 ? (beatTimesTest.Count - 1) / (Time.time - playerTestTimeStarted) * 60 : 0;
			clickTimes.Add(Time.time);
		}
	}

	public void StartPlay(float _bpm)
	{
		bpm = _bpm;
		beatTimes.Clear();
		clicksOnBeat.Clear();
		actualClicksOnBeat.Clear();
		clickAnswers.Clear();
		correctAnswersInARow= 0;
		play = true;
		timeStarted = Time.time;
		playerTestTimeStarted = 0;
		beatTimesTest.Clear();
		isRFActive = false;
	}

	public void Stop()
	{
		play = false;
		isRFActive = false;
		correctAnswersInARow = 0;
		beatTimes.Clear();
		clicksOnBeat.Clear();
		actualClicksOnBeat.Clear();
	}

	public void PlayCorrectAnswer()
	{
		GameManager.main.camAnimator.Play("Cam_RF", 1);

		bytesAnim.Play(seqAnim ? "Bytes_Bump" : "Bytes_Bump2");
		timerAnim.Play(seqAnim ? "Timer_Bump" : "Timer_Bump2");
		satAnim.Play(seqAnim ? "Sat_Bump" : "Sat_Bump2");
		seqAnim = !seqAnim;

        PlayMakerUtils.SendEventToGameObjectFsmByName(null, rfFSM, "RF", "RF");
        if (GetAmountOfLastRightAnswers() < amountOfAnswersNeeded - 1)
		{
			// Pitch rises from 0.9 by 0.2/(needed-2) per answer on the beat.
			// amountOfAnswersNeeded of 2 divides by zero.
			audioSource.pitch = 0.9f + (correctAnswersInARow * (0.2f / (amountOfAnswersNeeded - 2)));
			audioSource.PlayOneShot(correctAnswer);
		}
		// One hit short of the goal, a fixed-pitch cue plays instead of the rising one.
		if (GetAmountOfLastRightAnswers() == amountOfAnswersNeeded - 1)
		{
			audioSource.pitch = 1.0f;
			audioSource.PlayOneShot(correctAnswer14);
		}
		correctAnswersInARow++;
		if (GetAmountOfLastRightAnswers() == amountOfAnswersNeeded)
		{
			audioSource.pitch = 1.0f;
			if(correctAnswer15 != null)
			{
				audioSource.PlayOneShot(correctAnswer15);
			}
			ActivateRF();
			correctAnswersInARow = 0;
		}
	}

	public void ActivateRF()
	{
		Debug.Log("ActivateRF");
		skillsGO.SetActive(true);
		tvGO.SetActive(false);
        // Marking the newest entry as a miss breaks the streak, so the next activation needs a
        // whole new run.
        clicksOnBeat[clicksOnBeat.Count - 1] = false;
        PlayMakerUtils.SendEventToGameObjectFsmByName(null, mainFSM, "EFFECTS", "RF");
        PlayMakerUtils.SendEventToGameObjectFsmByName(null, mainFSM, "Gameplay", "RF");
		GameManager.main.SkipSatellites(GetRFSkipAmount());
	}

	public float GetRFSkipTime()
	{
		// Level 0, or a level with no entry in levelValues, falls back to 10.
		if(level == 0)
		{
			return 10f;
		}
		if(levelValues.Count <= level)
		{
			return 10f;
		}
		return levelValues[level];
	}

	public int GetRFSkipAmount()
	{
		if(level == 0)
		{
			return 10;
		}
		if(levelValues.Count <= level)
		{
			return 10;
		}
		return levelValues[level];
	}

	public IEnumerator IActivateRF()
	{
		// While this coroutine waits, Update stops recording clicks.
		isRFActive = true;
		yield return new WaitForSeconds(GetRFSkipTime());
		isRFActive = false;
	}

	public void PlayIncorrectAnswer()
	{
		correctAnswersInARow = 0;
		audioSource.PlayOneShot(incorrectAnswer);
	}

	public void PlayBpmSound()
	{
		if(playtestAudio)
		{
			audioSource.PlayOneShot(testAudio);
		}
	}

	public void LevelUp()
	{
		level = SaveLoadManager.main.gameSaveData.rfLevel;
		// The level is capped at 3 and written back to the save data at once.
		if (level < 3)
		{
			level++;
		}
		SaveLoadManager.main.gameSaveData.rfLevel = level;
		SaveLoadManager.main.Save();
	}

}
