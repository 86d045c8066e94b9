using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace LanvoLix
{
    public class NPCNameGenerator : MonoBehaviour
    {
        public TMP_Text tmpText;

        public string originalText = "";

        [Header("test")]
        public float percentage;
        public string npcName;
        public Color color;

        public static NPCNameGenerator main;


        private void Awake()
        {
            main = this;
            tmpText = GetComponent<TMP_Text>();
            // The label text from the scene is the template that every Generate call starts from.
            originalText = tmpText.text;
        }

        public void Update()
        {
        }

        public void OnEnable()
        {
            Generate(GameManager.main.GetCurRegionSatPercentageDone(GameManager.main.curSelectedRegion)/100f, GameManager.main.curSelectedRegion);
        }

        /// <summary>
        /// Each code-name character replaces one non-space template character, picked in its own
        /// slice of width originalText.Length / npcName.Length (or the first usable one after the
        /// slice when it has none). E.g. 40 chars and an 8-letter name
        /// give slices 5 wide, and at 50% four letters show.
        /// </summary>
        public void Generate(float _percentage, int _region)
        {
            string npcName = DataManager.main.regionInfos[_region].npcCodeName;
            Color color = DataManager.main.regionColors[_region].regionColor;

            _percentage = Mathf.Clamp01(_percentage);
            string dummyText = originalText;
            int totalChars = (int)(npcName.Length * _percentage);
            float widthPerNpcChar = (float)originalText.Length / (float)npcName.Length;
            char[] originalTextChar = dummyText.ToCharArray();
            int prev = -1, cur = -2;
            List<int> randomIndexes = new List<int>();

            for (int i = 0; i < totalChars; i++)
            {
                cur = (int)UnityEngine.Random.Range((i) * widthPerNpcChar, (i + 1) * widthPerNpcChar);
                // An index not past the previous one, or on a space, moves on to the next usable
                // character, so a slice of spaces or under one character wide uses the next one.
                while (cur <= prev || originalText[cur] == ' ') { cur++; }
                prev = cur;
                randomIndexes.Add(cur);
            }

            // Replacing from the last index backwards keeps the earlier indexes valid after each
            // longer colour tag is inserted.
            for (int i = totalChars - 1; i >= 0; i--)
            {
                string hexCol = ColorUtility.ToHtmlStringRGBA(color);

                string colorAssignedChar = $"<color=#{hexCol}>{npcName[i]}</color>";
                dummyText = dummyText.Remove(randomIndexes[i], 1);
                dummyText = dummyText.Insert(randomIndexes[i], colorAssignedChar);
            }

            tmpText.text = dummyText;
        }
    }
}
