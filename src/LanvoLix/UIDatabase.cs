/*
 * Drives a paged database screen that lists either a region's countries, the satellites of one
 * chosen country, or several pages of player statistics, ten rows to a page. Awake publishes the
 * instance as main, and Start collects the row buttons in hierarchy order before any input is
 * read. Each frame, Update turns arrow keys, Q, mouse raycasts, Return and clicks into paging, row
 * selection and row clicks. Show sets the current mode, country and page, then calls UpdateRows to
 * fill the rows and starts a coroutine that reveals them one by one. PageCount and RowCount derive
 * the paging from the data, and PageCount also refreshes the colour-failure and text-failure page
 * counts that the statistics pages read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace LanvoLix
{
    /// <summary>
    /// Holds the selection state (region, country, page, selected row and hovered 3D button) that
    /// Show, UpdateRows, the paging methods and the input loop all read and write.
    /// </summary>
    public class UIDatabase : MonoBehaviour
    {
        /// <summary>
        /// Root of the list view; Update ignores all input while this object is inactive in the
        /// hierarchy.
        /// </summary>
        public GameObject countriesGO;
        public TMP_Text titleTxt;
        public TMP_Text subtitleTxt;
        public TMP_Text pageTxt;
        public TMP_Text dataTxt;
        /// <summary>
        /// Index into CsvImporter.main.regions and into the save data's region list. SelectRegion
        /// also stores -100 here to mean the statistics view.
        /// </summary>
        public int selectedRegion;
        /// <summary>
        /// Index of the open country within the region, or -1 while the region's country list is
        /// shown; PageCount, RowCount and UpdateRows all branch on -1.
        /// </summary>
        public int selectedCountry;
        /// <summary>
        /// Zero-based page; pageTxt shows curPage + 1, so page 0 reads "1". Rows on page p cover
        /// items p * 10 to p * 10 + 9.
        /// </summary>
        public int curPage;
        /// <summary>
        /// Row index used by the Up, Down and Select helpers. UpdateRows stores the value it is
        /// passed here.
        /// </summary>
        public int hoverRow;
        /// <summary>
        /// Number of rows UpdateRows filled on the current page; Up uses it to wrap to the last
        /// filled row.
        /// </summary>
        int rowAmount;
        /// <summary>
        /// Only colliders on these layers are hit by the mouse raycast in InputUpdate.
        /// </summary>
        public LayerMask buttonLayers;
        public AnimationCurve easeInCubic;
        [HideInInspector]
        public DatabaseRowUI selectedButton;
        [HideInInspector]
        public Button3d selectedButton3d;
        public GameObject previousBtn;
        public GameObject nextBtn;
        public GameObject backBtn;
        [HideInInspector]
        public Animator camAnim;
        public GameObject titleBlack;
        [Header("Max Anim")]
        public float minAlpha;
        public float maxAlpha;
        public float fadeInDur;
        public float fadeOutDur;
        public Color incompleteColor;
        public Color maxedColor;
        public Color encryptedColor;
        public Color encryptedArrowColor;



        /// <summary>
        /// Single shared instance, assigned in Awake, so other components can reach the screen
        /// without a reference.
        /// </summary>
        public static UIDatabase main;

        [Header("Stats")]
        public DatabaseType dbType;
        public GameObject mainMenuFSM;
        /// <summary>
        /// Country index handed to the run when Deploy is pressed; ResetSelectedCountry sets it
        /// back to 0.
        /// </summary>
        public int runSelectedCountryID;
        public GameObject deployButton;
        /// <summary>
        /// Flipped on every Show, so successive page changes alternate between the two camera clip
        /// names played by Previous, Next, Back and OnClick.
        /// </summary>
        bool camAnimState;

        /// <summary>
        /// Sets main in Awake so it is assigned before other components' Start methods look it up.
        /// </summary>
        void Awake()
        {
            main = this;
        }

        /// <summary>
        /// Init must run before the first Update, because keyboard navigation indexes dbButtons[0].
        /// </summary>
        void Start()
        {
            Init();
            deployButton.SetActive(false);
        }

        /// <summary>
        /// Text rows, parallel to dbButtons by index; every fill loop walks rows.Count and indexes
        /// dbButtons with the same i, so dbButtons must hold at least as many entries as rows.
        /// </summary>
        public List<TMP_Text> rows = new List<TMP_Text>();
        /// <summary>
        /// Row buttons in hierarchy order, filled by Init; position i here is the button drawn for
        /// row i on every page.
        /// </summary>
        public List<DatabaseRowUI> dbButtons = new List<DatabaseRowUI>();
        /// <summary>
        /// Caches the main camera's Animator and numbers each row button 0, 1, 2 … in the order
        /// GetComponentsInChildren returns them.
        /// </summary>
        void Init()
        {
            camAnim = Camera.main.GetComponent<Animator>();
            int id = 0;
            // The true argument includes inactive children, so rows hidden at start still get an
            // id and a slot in dbButtons.
            foreach (DatabaseRowUI item in GetComponentsInChildren<DatabaseRowUI>(true))
            {
                item.id = id;
                id++;
                dbButtons.Add(item);
            }

        }

        /// <summary>
        /// Keyboard shortcuts: Left pages back (or leaves the page set), Right pages forward, and Q
        /// goes back one level. InputUpdate then handles hover, arrow-key row moves and clicks.
        /// </summary>
        private void Update()
        {
            if (!countriesGO.activeInHierarchy) return;
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Previous();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Next();
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Back();
            }

            // Runs after the paging keys, so a page change this frame is already applied when rows
            // are selected or clicked.
            InputUpdate();
        }

        /// <summary>
        /// Updates row selection and 3D-button hover from the mouse, moves row selection with
        /// Up/Down, and fires clicks. A mouse click on a row counts only when the cursor is over a
        /// row this frame, while Return clicks whichever row is selected. Encrypted rows ignore
        /// both.
        /// </summary>
        public void InputUpdate()
        {
            // Uses the converted cursor position from MousePosConverter rather than
            // Input.mousePosition. RaycastAll returns every hit along the ray, in no guaranteed
            // order.
            Vector2 mousePosition = MousePosConverter.main.actualMousePosition;
            Ray screenRay = Camera.main.ScreenPointToRay(new Vector3(mousePosition.x, mousePosition.y));
            RaycastHit[] screenHits = Physics.RaycastAll(screenRay, Mathf.Infinity, buttonLayers);
            // Set to a row under the cursor this frame; it stays null when no row is hit, which
            // blocks the mouse-click branch further down.
            DatabaseRowUI thisclick = null;
            // Switches selection to the first hit row that is not already selected, deselecting
            // the old one first. If the hovered row is already selected, nothing changes, but
            // thisclick is still set.
            foreach (RaycastHit screenHit in screenHits)
            {
                DatabaseRowUI row = screenHit.transform.GetComponentInParent<DatabaseRowUI>();
                if (row != null) thisclick = row;
                if (row != null && row != selectedButton)
                {
                    if (selectedButton != null)
                    {
                        selectedButton.OnDeselect();
                    }
                    selectedButton = row;
                    row.OnSelect(true);
                    break;
                }
            }
            // Takes the first Button3d found among the hits; hits without one are skipped. Hover
            // moves only when that button differs from the current one.
            Button3d firstButton3d = null;
            // GetComponent looks on the hit object itself, unlike the row lookup above, which also
            // searches parents.
            foreach (RaycastHit screenHit in screenHits)
            {
                Button3d button3d = screenHit.transform.GetComponent<Button3d>();
                if (firstButton3d == null) firstButton3d = button3d;
                if (firstButton3d != null && firstButton3d != selectedButton3d)
                {
                    if (selectedButton3d != null)
                    {
                        selectedButton3d.OnUnhover();
                    }
                    selectedButton3d = button3d;
                    button3d.OnHover();
                    break;
                }
            }
            // The 3D button hover is dropped when no 3D button is hit. Row selection, by contrast,
            // persists with the mouse away, so keyboard navigation can keep it.
            if (screenHits.Length == 0 || firstButton3d == null)
            {
                if (selectedButton3d != null)
                {
                    selectedButton3d.OnUnhover();
                }
                selectedButton3d = null;
            }

            // Up moves selection to the previous row and wraps from row 0 to the last row on the
            // page. With nothing selected, it starts at row 0.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (selectedButton == null)
                {
                    selectedButton = dbButtons[0];
                    selectedButton.OnSelect(true);
                }
                else
                {
                    selectedButton.OnDeselect();
                    // The position in dbButtons equals the on-screen row number, because Init
                    // added the buttons in row order.
                    int id = dbButtons.IndexOf(selectedButton);
                    if (id == 0)
                    {
                        // Example: RowCount() = 3 on the last page, so Up from row 0 goes to row
                        // 2.
                        id = RowCount() - 1;
                    }
                    else
                    {
                        id--;
                    }
                    selectedButton = dbButtons[id];
                    selectedButton.OnSelect(true);
                }
               
            }
            // Down mirrors Up: it goes to the next row and wraps from the last filled row
            // (RowCount() - 1) back to 0.
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (selectedButton == null)
                {
                    selectedButton = dbButtons[0];
                    selectedButton.OnSelect(true);
                }
                else
                {
                    selectedButton.OnDeselect();
                    int id = dbButtons.IndexOf(selectedButton);
                    // Example: 23 countries on page 2 gives RowCount() = 3, so Down from row 2
                    // returns to row 0.
                    if (id == RowCount() - 1)
                    {
                        id = 0;
                    }
                    else
                    {
                        id++;
                    }
                    selectedButton = dbButtons[id];
                    selectedButton.OnSelect(true);
                }

            }

            // thisclick != null requires the cursor to be over a row now, so a selection left over
            // from the keyboard is not clicked by a click elsewhere.
            if (Input.GetMouseButtonDown(0) && selectedButton != null && thisclick != null)
            {
                if (!selectedButton.encrypted)
                {
                    selectedButton.OnClick();

                }
            }

            // Return activates the selected row wherever the cursor is.
            if (Input.GetKeyDown(KeyCode.Return) && selectedButton != null)
            {
                if (!selectedButton.encrypted)
                {
                    selectedButton.OnClick();

                }
            }

            // A 3D button and a row can both react to the same mouse click in one frame.
            if (Input.GetMouseButtonDown(0) && selectedButton3d != null)
            {
                selectedButton3d.OnClick();
            }
        }


        /// <summary>
        /// Opens a region, or the statistics view when region is -100, with the title and subtitle
        /// tinted by the given colour. It clears selectedButton without calling OnDeselect, then
        /// shows page 0 with no country chosen.
        /// </summary>
        public void SelectRegion(int region, Color _color)
        {
            selectedButton = null;
            selectedRegion = region;
            titleTxt.color = _color;
            subtitleTxt.color = _color;
            // -100 is the marker value for the statistics view; any other value is treated as a
            // region index.
            if (region == -100)
            {
                dbType = DatabaseType.Stats;
            }
            else
            {
                dbType = DatabaseType.Countries;
            }
            Show();
        }

        /// <summary>
        /// Rebuilds the screen for the current mode. In country mode it stores the chosen country
        /// (-1 for the region list) and the page, refills the rows, sets the page-button
        /// visibility, the deploy button and the data total, and restarts the row reveal. The
        /// defaults (-1, 0) return to the region's country list at page 0.
        /// </summary>
        public void Show(int _selectedCountry = -1, int _page = 0)
        {
            deployButton.SetActive(false);
            if (dbType == DatabaseType.Countries)
            {
                countriesGO.SetActive(true);
                // Stops camera playback and flips camAnimState, so the next clip call alternates
                // between the two camera clips.
                camAnim.StopPlayback();
                // Flips on every Show, not only when the content changes.
                camAnimState = !camAnimState;
                selectedCountry = _selectedCountry;
                curPage = _page;
                // region.countries[_selectedCountry] is read without a range check, so callers
                // must pass -1 or a valid country index.
                RegionData region = CsvImporter.main.regions[selectedRegion];
                Country country = _selectedCountry == -1 ? null : region.countries[_selectedCountry];
                string thistitle = region.name;
                if (_selectedCountry >= 0)
                {
                    thistitle = country.name;
                }
                // The title object is toggled only when the text actually changes, so paging
                // within the same list does not replay it.
                if (titleTxt.text != thistitle)
                {
                    titleTxt.text = thistitle;
                    // Deactivating and reactivating titleBlack re-enables it each time a new title
                    // is shown.
                    titleBlack.SetActive(false);
                    titleBlack.SetActive(true);
                    subtitleTxt.text = _selectedCountry == -1 ? "COUNTRIES" : "SATELLITES";
                }
                pageTxt.text = (curPage + 1).ToString();
                // The rows' parent is hidden while UpdateRows refills it and shown again
                // afterwards.
                rows[0].transform.parent.gameObject.SetActive(false);
                UpdateRows(0);
                rows[0].transform.parent.gameObject.SetActive(true);
                // On page 0 the title object is also re-enabled, so it is re-enabled whenever a
                // list is entered at its first page.
                if (curPage == 0)
                {
                    titleTxt.gameObject.SetActive(false);
                    titleTxt.gameObject.SetActive(true);
                }
                // Previous and Next show only when there is more than one page; then the first
                // page hides Previous and the last page hides Next. Example: with 3 pages, page 0
                // shows Next only, page 1 shows both, and page 2 shows Previous only.
                nextBtn.SetActive(PageCount() > 1);
                previousBtn.SetActive(PageCount() > 1);
                if (curPage == 0)
                {
                    previousBtn.SetActive(false);
                }
                if (curPage == (PageCount() - 1))
                {
                    nextBtn.SetActive(false);
                }

                // The deploy button appears only inside a country of a completed region; on a
                // region's country list it stays hidden.
                if (SaveLoadManager.main.GetRegionCompleted(selectedRegion))
                {
                    deployButton.SetActive(selectedCountry != -1);//show deploy button when region completed and enter country
                }
                else
                {
                    deployButton.SetActive(false);
                }

                backBtn.SetActive(selectedCountry != -1);
                pageTxt.gameObject.SetActive(PageCount() > 1);
                dataTxt.gameObject.SetActive(selectedCountry == -1);

                // Unlocked data is the region total minus what is left. Example: a total of 100
                // with 40 left shows "60 / 100", each number formatted by ConvertTB.
                float dataLeft = SaveLoadManager.main.gameSaveData.regionsSaveData[selectedRegion].DataLeft();
                float totalData = GameManager.main.GetRegionTotalData(selectedRegion);
                float dataUnlocked = totalData - dataLeft;
                Debug.Log($"dataLeft {dataLeft}   totalData {totalData}");
                // The totals show only once the first satellite of the region's first country has
                // entries in its r list; until then the text reads "??? / ???".
                if (SaveLoadManager.main.gameSaveData.regionsSaveData[selectedRegion].countriesSaveData[0].sattelitesSaveData[0].r.Count > 0)
                {
                    dataTxt.text = GameManager.main.ConvertTB(dataUnlocked, true) + " / " + GameManager.main.ConvertTB(totalData, true);
                }
                else
                {
                    dataTxt.text = "??? / ???";
                }
                // Stops any running reveal before starting a new one, so two sequences never
                // toggle the same buttons at once.
                if (playButtonsAnimCoroutine != null) StopCoroutine(playButtonsAnimCoroutine);
                playButtonsAnimCoroutine = StartCoroutine(IPlayButtonsAnimSequence());
            }
            else if (dbType == DatabaseType.Stats)
            {
                countriesGO.SetActive(true);
                camAnim.StopPlayback();
                camAnimState = !camAnimState;
                curPage = _page;
                // This call also refreshes colorFailPages and textFailPages, which the subtitle
                // choice just below reads.
                int pagesCount = PageCount();
                string thistitle = "STATISTICS";
                string subtitle = "GENERAL";
                // Statistics paging: page 0 is general stats, pages 1 to colorFailPages are colour
                // failures, and any later page is text failures. Example: colorFailPages = 2 gives
                // page 1 and 2 "COLOR FAILURE" and page 3 "LITERATE FAILURE".
                if (curPage > 0 && curPage <= colorFailPages)
                {
                    subtitle = "COLOR FAILURE";
                }
                else if (curPage > colorFailPages)
                {
                    subtitle = "LITERATE FAILURE";
                }
                if (titleTxt.text != thistitle)
                {
                    titleTxt.text = thistitle;
                    titleBlack.SetActive(false);
                    titleBlack.SetActive(true);
                }
                // Unlike country mode, the subtitle is rewritten on every call, because it changes
                // between pages while the title does not.
                subtitleTxt.text = subtitle;
                pageTxt.text = (curPage + 1).ToString();
                rows[0].transform.parent.gameObject.SetActive(false);
                // Same page-button rules as country mode; the data text is always hidden for
                // statistics.
                if (curPage == 0)
                {
                    titleTxt.gameObject.SetActive(false);
                    titleTxt.gameObject.SetActive(true);
                }
                nextBtn.SetActive(PageCount() > 1);
                previousBtn.SetActive(PageCount() > 1);
                if (curPage == 0)
                {
                    previousBtn.SetActive(false);
                }
                if (curPage == (PageCount() - 1))
                {
                    nextBtn.SetActive(false);
                }
                dataTxt.gameObject.SetActive(false);
                // In this mode the rows are filled after the page buttons are set, while the
                // parent is still hidden.
                UpdateRows(0);
                rows[0].transform.parent.gameObject.SetActive(true);
                if (playButtonsAnimCoroutine != null) StopCoroutine(playButtonsAnimCoroutine);
                playButtonsAnimCoroutine = StartCoroutine(IPlayButtonsAnimSequence());
            }

        }

        

        /// <summary>
        /// Handle to the running reveal coroutine, so Show can stop it before starting another.
        /// </summary>
        Coroutine playButtonsAnimCoroutine;
        [Header("Animation")]
        public float animButtonsDelay = 0.2f;
        public float startPitch = 0.9f;
        public float pitchIncrease = 0.02f;


        /// <summary>
        /// Reveals the page's rows one after another. It first hides every button (text cleared and
        /// disabled, arrow off, collider off, max text transparent), then, for each of the first
        /// RowCount() buttons, re-enables it, plays its animation and a sound at a rising pitch,
        /// waits animButtonsDelay, and only then shows its max text.
        /// </summary>
        IEnumerator IPlayButtonsAnimSequence()
        {
            float pitch = startPitch;
            // Every button is hidden, including those beyond RowCount(), so rows left over from a
            // longer previous page stay hidden.
            foreach (var item in dbButtons)
            {
                item.titleText.text = "";
                item.titleText.enabled = false;
                item.arrow.enabled = false;

                item.titleText.GetComponent<BoxCollider>().enabled = false;
                var c = item.maxText.color;
                c.a = 0;
                item.maxText.color = c;
                item.maxText.enabled = false;
            }
            // Counts revealed rows; buttons past RowCount() are left hidden and skipped without
            // waiting.
            int ia = 0;
            foreach (var btn in dbButtons)
            {
                // RowCount() is evaluated again on every pass, so it follows the current page
                // state.
                if (ia < RowCount())
                {
                    btn.titleText.GetComponent<BoxCollider>().enabled = true;
                    btn.titleText.enabled = true;
                    btn.PlaySelectAnimation();
                    // The arrow shows only on the selected row. StartCoroutine runs this loop up
                    // to its first wait before returning, so row 0's arrow reflects the selection
                    // held when Show started the coroutine.
                    btn.arrow.enabled = selectedButton == btn;
                    SoundManager.main.PlayOneShot("%_In2", pitch);
                    Debug.Log($"Sound Played anims sequence audio {RowCount()}");

                    // Example: startPitch 0.9 and pitchIncrease 0.02 play the four rows of a 4-row
                    // page at 0.9, 0.92, 0.94 and 0.96.
                    pitch += pitchIncrease;
                    if (btn.isFading)
                    {
                        btn.StartFade();
                    }
                    ia++;
                    // The two half waits together last animButtonsDelay, the same length given to
                    // the letter animation.
                    btn.IncreaseLetterSize(animButtonsDelay);
                    yield return new WaitForSeconds(animButtonsDelay/2);
                    yield return new WaitForSeconds(animButtonsDelay/2);
                    // The max text turns opaque only after the row's wait, so it appears once the
                    // row has been revealed.
                    var c = btn.maxText.color;
                    c.a = 1;
                    btn.maxText.color = c;
                    btn.maxText.enabled = true;
                }
            }
        }













        /// <summary>
        /// Fills every text row for the current mode and page. Each row i shows item curPage * 10 +
        /// i, or is hidden when there is no such item, and rowAmount counts the rows filled. Before
        /// filling, each row is reset to empty text, an allowedLength of 1 and hidden.
        /// </summary>
        public void UpdateRows(int _hover)
        {
            if (dbType == DatabaseType.Countries)
            {
                hoverRow = _hover;
                RegionData region = CsvImporter.main.regions[selectedRegion];
                Country country = selectedCountry == -1 ? null : region.countries[selectedCountry];
                // Restarted at 0 on every fill, so Up wraps to the rows on this page only.
                rowAmount = 0;

                // Country list: each row shows a country name. When the country is decrypted in
                // the save, the row also gets a "[completed/total]" satellite count, and is set to
                // max when all satellites are completed or to fade otherwise.
                if (selectedCountry == -1)
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        // Restores the default row colour, which the statistics pages may have
                        // replaced with a colour-specific one.
                        dbButtons[i].originalColor = dbButtons[i].normalColor;
                        rows[i].gameObject.SetActive(false);
                        dbButtons[i].maxText.text = "";
                        rows[i].text = "";
                        dbButtons[i].allowedLength = 1;
                        // Example: on page 1, row 3 shows country 13 if the region has at least 14
                        // countries; otherwise the row stays hidden.
                        if (region.countries.Count > (curPage * 10 + i))
                        {
                            Country c = region.countries[(curPage * 10 + i)];
                            dbButtons[i].originalString = c.name;
                            // The save data is indexed with the same position, so
                            // countriesSaveData must line up with region.countries.
                            dbButtons[i].encrypted = !SaveLoadManager.main.gameSaveData.regionsSaveData[selectedRegion].countriesSaveData[curPage * 10 + i].decrypted;
                            if (!dbButtons[i].encrypted)
                            {
                                rows[i].text = ""; //country letters

                                // Example: 4 of 6 satellites completed shows "[4/6]" and starts
                                // the fade; 6 of 6 calls SetMax instead.
                                dbButtons[i].maxText.text = $"[{SaveLoadManager.main.gameSaveData.regionsSaveData[selectedRegion].countriesSaveData[curPage * 10 + i].GetCompletedSats()}/{c.sattelites.Count}]";
                                if (SaveLoadManager.main.gameSaveData.regionsSaveData[selectedRegion].countriesSaveData[curPage * 10 + i].GetCompletedSats() == c.sattelites.Count)
                                {
                                    dbButtons[i].SetMax();
                                }
                                else {
                                    dbButtons[i].StartFade();
                                }
                            }
                            rows[i].gameObject.SetActive(true);
                            rowAmount++;
                        }

                    }
                }
                else
                {
                    // Satellite list of the open country: every existing satellite row is set to
                    // max or to fade from its save state, but the "[Max]" or "[INCOMPLETE]" label
                    // is written only when the satellite is decrypted.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].gameObject.SetActive(false);
                        dbButtons[i].maxText.text = "";
                        rows[i].text = "";
                        dbButtons[i].allowedLength = 1;
                        if (country.sattelites.Count > (curPage * 10 + i))
                        {
                            Sattelite sat = country.sattelites[(curPage * 10 + i)];
                            string s = "";
                            // Satellite save data is indexed by the same page offset as
                            // country.sattelites, so both lists must match in order and length.
                            SatteliteSaveData satellite = SaveLoadManager.main.gameSaveData.regionsSaveData[selectedRegion].countriesSaveData[selectedCountry].sattelitesSaveData[curPage * 10 + i];
                            // SetMax or StartFade runs before the encrypted check, so encrypted
                            // satellites still get the max or fade treatment, just with no label.
                            if (satellite.Maxed())
                            {
                                dbButtons[i].SetMax();
                                s = "[Max]";
                            }
                            else
                            {
                                s = "[INCOMPLETE]";
                                dbButtons[i].StartFade();
                            }
                            dbButtons[i].originalString = sat.name;
                            // A satellite counts as encrypted while its d flag is false.
                            dbButtons[i].encrypted = !satellite.d;
                            if (!dbButtons[i].encrypted)
                            {
                                dbButtons[i].maxText.text = s; //max text
                            }
                            rows[i].gameObject.SetActive(true);
                            rowAmount++;
                        }

                    }
                }
            }
            else
            {
                hoverRow = _hover;
                rowAmount = 0;
                // Page 0 lists the configured stat options: each row shows the option's current
                // name and its value from GetStatInfo. Statistics rows are never encrypted.
                if (curPage == 0)
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].gameObject.SetActive(false);
                        dbButtons[i].maxText.text = "";
                        rows[i].text = "";
                        dbButtons[i].allowedLength = 1;
                        // Only page 0 takes this branch; later pages are treated as colour-failure
                        // or text-failure pages.
                        if (statOptions.Count > curPage * 10 + i)
                        {
                            StatOption stat = statOptions[(curPage * 10 + i)];
                            dbButtons[i].originalColor = dbButtons[i].normalColor;
                            dbButtons[i].originalString = stat.GetCurrentName();
                            dbButtons[i].encrypted = false;
                            if (!dbButtons[i].encrypted)
                            {
                                rows[i].text = "";

                                dbButtons[i].maxText.text = GetStatInfo(stat.GetCurrentStatType());
                                dbButtons[i].SetStatColor();
                            }
                            rows[i].gameObject.SetActive(true);
                            rowAmount++;
                        }

                    }
                }
                else if (curPage > 0 && curPage <= colorFailPages)
                {
                    // Colour-failure pages: page 1 starts at colour 0. Each row is tinted with its
                    // own colour and shows its visual failure percentage, rounded to whole
                    // numbers.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].gameObject.SetActive(false);
                        dbButtons[i].maxText.text = "";
                        rows[i].text = "";
                        dbButtons[i].allowedLength = 1;
                        // Example: page 2 with 14 available colours fills rows 0 to 3 from colours
                        // 10 to 13.
                        if (ColorManager.main.AvailableColors().Count > (curPage - 1) * 10 + i)
                        {
                            StroopColor stat = ColorManager.main.AvailableColors()[(curPage - 1) * 10 + i];
                            dbButtons[i].originalString = stat.colorType.ToString();
                            dbButtons[i].encrypted = false;
                            if (!dbButtons[i].encrypted)
                            {
                                rows[i].text = "";
                                // The row colour comes from the colour type, not from the default,
                                // so each entry is drawn in the colour it names.
                                dbButtons[i].originalColor = ColorManager.main.GetColor(stat.colorType);
                                dbButtons[i].maxText.text = "[" + SaveLoadManager.main.statistics.GetVisualFailure(stat.colorType).ToString("F0") + "%]";
                                dbButtons[i].SetStatColor();
                            }
                            rows[i].gameObject.SetActive(true);
                            rowAmount++;
                        }

                    }
                }
                else
                {
                    // Text-failure pages follow the colour pages, so the index subtracts the
                    // general page and every colour page. Example: with colorFailPages = 2, page 3
                    // starts at text 0.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].gameObject.SetActive(false);
                        dbButtons[i].maxText.text = "";
                        rows[i].text = "";
                        dbButtons[i].allowedLength = 1;
                        // The text's colour type selects both the row tint and the literate
                        // failure percentage.
                        if (ColorManager.main.AvailableTexts().Count > (curPage - 1 - colorFailPages) * 10 + i)
                        {
                            StroopText stat = ColorManager.main.AvailableTexts()[(curPage - 1 - colorFailPages) * 10 + i];
                            dbButtons[i].originalString = stat.text;
                            dbButtons[i].encrypted = false;
                            if (!dbButtons[i].encrypted)
                            {
                                dbButtons[i].originalColor = ColorManager.main.GetColor(stat.colorType);

                                rows[i].text = "";
                                dbButtons[i].maxText.text = "[" + SaveLoadManager.main.statistics.GetLiterateFailure(stat.colorType).ToString("F0") + "%]";
                                dbButtons[i].SetStatColor();
                            }
                            rows[i].gameObject.SetActive(true);
                            rowAmount++;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Formats one stat for its row. Most stats show a zero value or "N/A" while there are no
        /// recorded clicks. Flipped-screen and inverse-control rates and the success and fail
        /// reaction times check their own totals instead, and the failure-list entries always read
        /// "Expand".
        /// </summary>
        public string GetStatInfo(StatType _statType)
        {
            string s = "";
            switch (_statType)
            {
                // Rates print as whole percentages; "F0" rounds, so a rate of 37.6 shows "38%".
                case StatType.SuccesRate:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "0%";
                    }
                    else s += SaveLoadManager.main.statistics.SuccessRate().ToString("F0") + "%";
                    break;
                case StatType.FailureRate:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "0%";
                    }
                    else s += SaveLoadManager.main.statistics.FailureRate().ToString("F0") + "%";
                    break;
                // The ratio keeps two decimals, for example "1.50".
                case StatType.Ratio:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "0";
                    }
                    else s += SaveLoadManager.main.statistics.Ratio().ToString("F2");
                    break;
                // Reaction times print with two decimals and an "ms" suffix.
                case StatType.AvgReaction:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "N/A";
                    }
                    else s += SaveLoadManager.main.statistics.AverageReaction().ToString("F2") + "ms";
                    break;
                // Success and fail reaction times check their own lists instead of clicks, so
                // either one can read "N/A" while the other has a value.
                case StatType.SuccesReaction:
                    if (SaveLoadManager.main.statistics.correctReactionTimes.Count == 0)
                    {
                        s += "N/A";
                    }
                    else s += SaveLoadManager.main.statistics.SuccessReaction().ToString("F2") + "ms";
                    break;
                case StatType.FailReaction:
                    if (SaveLoadManager.main.statistics.incorrectReactionTimes.Count == 0)
                    {
                        s += "N/A";
                    }
                    else s += SaveLoadManager.main.statistics.FailReaction().ToString("F2") + "ms";
                    break;
                // Money shows with a "$" prefix only when there are clicks; the zero case prints a
                // bare "0".
                case StatType.MoneyEarned:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "0";
                    }
                    else s += "$" + SaveLoadManager.main.statistics.moneyEarned.ToString("F0");
                    break;
                case StatType.MoneySpent:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "0";
                    }
                    else s += "$" + SaveLoadManager.main.statistics.moneySpent.ToString("F0");
                    break;
                // Data amounts use ConvertTB for the unit; with no clicks the literal "0TB" is
                // shown.
                case StatType.DataDownloaded:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "0TB";
                    }
                    else s += GameManager.main.ConvertTB(SaveLoadManager.main.statistics.dataDownloaded, true);
                    break;
                case StatType.DataSold:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "0TB";
                    }
                    else s += GameManager.main.ConvertTB(SaveLoadManager.main.statistics.dataSold, true);
                    break;
                // Both failure-list entries print "Expand" whether or not there are clicks; their
                // details live on the colour and text pages.
                case StatType.VisualFailure:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "Expand";
                    }
                    else s += "Expand";
                    break;
                case StatType.LiterateFailure:
                    if (SaveLoadManager.main.statistics.clicks == 0)
                    {
                        s += "Expand";
                    }
                    else s += "Expand";
                    break;
                // Flipped-screen and inverse-control rates fall back to "0%" when their own totals
                // are zero.
                case StatType.FlippedCameraFailure:
                    if (SaveLoadManager.main.statistics.totalFlippedScreen == 0)
                    {
                        s += "0%";
                    }
                    else s += SaveLoadManager.main.statistics.GetFlippedScreenFailRate().ToString("F0") + "%";
                    break;
                case StatType.FlippedControlsFailure:
                    if (SaveLoadManager.main.statistics.totalInverseControl == 0)
                    {
                        s += "0%";
                    }
                    else s += SaveLoadManager.main.statistics.GetInverseControlFailRate().ToString("F0") + "%";
                    break;
            }
            return s;
        }

        /// <summary>
        /// Returns the number of ten-row pages by rounding up. Example: 23 items give 2 + 1 = 3
        /// pages, 20 items give 2 + 0 = 2, and 0 items give 0.
        /// </summary>
        public int PageCount()//pages
        {

            if (dbType == DatabaseType.Countries)
            {
                RegionData region = CsvImporter.main.regions[selectedRegion];
                Country country = selectedCountry == -1 ? null : region.countries[selectedCountry];
                if (selectedCountry >= 0)
                {
                    // Inside a country, pages count satellites; on the region list, they count
                    // countries.
                    return country.sattelites.Count / 10 + (country.sattelites.Count % 10 > 0 ? 1 : 0);
                }
                return region.countries.Count / 10 + (region.countries.Count % 10 > 0 ? 1 : 0);
            }
            else
            {
                // The statistics view adds up three sections: stat options, available colours and
                // available texts, each rounded up to whole pages.
                int zeroPages = statOptions.Count / 10 + (statOptions.Count % 10 > 0 ? 1 : 0);
                // Side effect: refreshes colorFailPages and textFailPages from ColorManager, which
                // Show, UpdateRows and RowCount read.
                colorFailPages = ColorManager.main.AvailableColors().Count / 10 + (ColorManager.main.AvailableColors().Count % 10 > 0 ? 1 : 0);
                textFailPages = ColorManager.main.AvailableTexts().Count / 10 + (ColorManager.main.AvailableTexts().Count % 10 > 0 ? 1 : 0);
                return zeroPages + colorFailPages + textFailPages;
            }
        }

        /// <summary>
        /// Number of colour-failure pages, as last computed by PageCount.
        /// </summary>
        int colorFailPages;
        int textFailPages;

        /// <summary>
        /// Returns how many rows the current page holds. Every page but the last in a section is
        /// full (10); the last holds the remainder, or 10 when the count divides evenly. Example:
        /// 23 countries give 10, 10 and 3 on pages 0, 1 and 2.
        /// </summary>
        public int RowCount()
        {
            int pages = PageCount();
            if (dbType == DatabaseType.Countries)
            {
                if (pages > 1)//full 10 rows when multiple pages
                {

                    if (curPage < (pages - 1))//all pages but last
                    {
                        return 10;
                    }
                }
                // Reached on the last page, or when there is only one page, so the answer is the
                // remainder of the relevant list.
                RegionData region = CsvImporter.main.regions[selectedRegion];
                Country country = selectedCountry == -1 ? null : region.countries[selectedCountry];
                if (selectedCountry >= 0)
                {

                    // An exact multiple of ten means the last page is full, so the answer is 10,
                    // not 0.
                    if (country.sattelites.Count % 10 == 0)
                    {
                        return 10;
                    }
                    return country.sattelites.Count % 10;
                }
                if (region.countries.Count % 10 == 0)
                {
                    return 10;
                }
                return region.countries.Count % 10;
            }
            else
            {
                // Page 0 of the statistics view counts stat options.
                if (curPage == 0)
                {
                    if (statOptions.Count % 10 == 0)
                    {
                        return 10;
                    }
                    return statOptions.Count % 10;
                }
                else if (curPage > 0 && curPage <= colorFailPages)
                {
                    // Every colour page is full except the last one, which holds the remainder.
                    // Example: 14 colours give 10 on page 1 and 4 on page 2.
                    if (curPage < colorFailPages || ColorManager.main.AvailableColors().Count % 10 == 0)
                    {
                        return 10;
                    }
                    return ColorManager.main.AvailableColors().Count % 10;
                }
                else
                {
                    // Only the final text page can be partial; earlier text pages fall through to
                    // 10.
                    if (curPage >= (pages - 1))//last page
                    {
                        if (ColorManager.main.AvailableTexts().Count % 10 == 0)
                        {
                            return 10;
                        }
                        return ColorManager.main.AvailableTexts().Count % 10;
                    }
                }
                return 10;
            }
        }

        #region buttons
        /// <summary>
        /// Goes to the previous page and puts the selection on row 0. From the first page, or when
        /// there is only one page, it calls Back instead, so Left arrow also leaves the list.
        /// </summary>
        public void Previous()
        {
            // Show runs before the selection is reset, so the rows are filled for the new page
            // when row 0 is selected.
            if (PageCount() > 1)
            {
                if (curPage > 0)
                {
                    curPage--;
                    Show(selectedCountry, curPage);
                    if (selectedButton != null)
                    {
                        selectedButton.OnDeselect();
                    }
                    selectedButton = dbButtons[0];
                    selectedButton.OnSelect(false);
                    camAnim.Play(camAnimState ? "Cam_Menu_Next_Soft" : "Cam_Menu_Next_Soft2");
                }
                else Back();
            }
            else Back();
        }

        /// <summary>
        /// Goes to the next page and selects row 0; on the last page it does nothing.
        /// </summary>
        public void Next()
        {
            if (PageCount() > 1)
            {
                if (curPage < PageCount() - 1)
                {
                    curPage++;
                    Show(selectedCountry, curPage);
                    if (selectedButton != null)
                    {
                        selectedButton.OnDeselect();
                    }
                    selectedButton = dbButtons[0];
                    selectedButton.OnSelect(false);
                    camAnim.Play(camAnimState ? "Cam_Menu_Next_Soft" : "Cam_Menu_Next_Soft2");
                }
            }
        }

        /// <summary>
        /// Moves the hover down one row, wrapping to 0 past row 9 or when the next row is hidden.
        /// The check on 9 comes first, so rows[10] is never read.
        /// </summary>
        public void Down()
        {
            hoverRow++;
            if (hoverRow > 9 || !rows[hoverRow].gameObject.activeSelf)
            {
                hoverRow = 0;
            }
            UpdateRows(hoverRow);
        }

        /// <summary>
        /// Moves the hover up one row; from row 0 it wraps to the last filled row. Example:
        /// rowAmount = 4 gives row 3, and rowAmount of 0 or 1 gives row 0.
        /// </summary>
        public void Up()
        {
            hoverRow--;
            if (hoverRow < 0)
            {
                hoverRow = rowAmount > 1 ? rowAmount - 1 : 0;
            }
            UpdateRows(hoverRow);
        }

        /// <summary>
        /// Opens the country under the hovered row, for example page 1 with hoverRow 2 opens
        /// country 12, at its first page. It only acts on the country list.
        /// </summary>
        public void Select()
        {
            if (selectedCountry == -1)
            {
                int select = curPage * 10 + hoverRow;
                Show(select, 0);
            }
        }

        /// <summary>
        /// Inside a country, returns to the region's country list at page 0 with row 0 selected.
        /// This path calls OnDeselect on selectedButton, so it expects a selected row. From the
        /// country list or the statistics view, it sends "End" to this object's DATABASE_MENU
        /// PlayMaker FSM.
        /// </summary>
        public void Back()
        {
            if (dbType == DatabaseType.Countries)
            {
                // Show() with its defaults resets selectedCountry to -1 and curPage to 0.
                if (selectedCountry != -1)
                {
                    Show();
                    selectedButton.OnDeselect();
                    selectedButton = null;
                    selectedButton = dbButtons[0];
                    selectedButton.OnSelect(false);
                    camAnim.Play(camAnimState ? "Cam_Menu_Next_Soft" : "Cam_Menu_Next_Soft2");
                }
                else
                {
                    PlayMakerUtils.SendEventToGameObjectFsmByName(null, gameObject, "DATABASE_MENU", "End", null);
                }
            }
            else
            {
                PlayMakerUtils.SendEventToGameObjectFsmByName(null, gameObject, "DATABASE_MENU", "End", null);
            }
        }

        /// <summary>
        /// Handles a click on row _id. On a country list it opens that country; inside a country it
        /// does nothing. On statistics page 0 it cycles that row's stat option to its next stat and
        /// redraws the row. Clicks on later statistics pages have no effect.
        /// </summary>
        public void OnClick(int _id)
        {
            if (dbType == DatabaseType.Countries)
            {
                // Example: clicking row 4 on page 2 opens country 24 at its first page.
                if (selectedCountry == -1)
                {
                    int select = curPage * 10 + _id;
                    Show(select, 0);

                    // This path calls OnDeselect on selectedButton, so a row must be selected;
                    // clicks arrive through the selected row in InputUpdate.
                    selectedButton.OnDeselect();
                    selectedButton = null;
                    selectedButton = dbButtons[0];
                    selectedButton.OnSelect(false);
                    camAnim.Play(camAnimState ? "Cam_Menu_Next_Soft" : "Cam_Menu_Next_Soft2");
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (curPage == 0)
                {
                    // The range check guards only the call to Next; the lines after it index
                    // statOptions[_id] directly, so _id must be a valid option index.
                    if (_id < statOptions.Count)
                    {
                        statOptions[_id].Next();
                    }

                    //text field
                    dbButtons[_id].allowedLength = statOptions[_id].GetCurrentName().Length;
                    // allowedLength is set to the full name length here, while UpdateRows sets it
                    // to 1.
                    StatOption stat = statOptions[_id];
                    dbButtons[_id].originalString = stat.GetCurrentName();
                    dbButtons[_id].encrypted = false;
                    if (!dbButtons[_id].encrypted)
                    {
                        dbButtons[_id].maxText.text = GetStatInfo(stat.GetCurrentStatType());
                    }
                    //end text field

                    rows[_id].gameObject.SetActive(true);
                    // For labels containing "FAIL" on any row but 5, there is a 20% chance of
                    // "MouseDrop"; otherwise the sound alternates between "Mouse1" and "Mouse2".
                    if (Random.Range(0f, 1f) <= 0.2f && dbButtons[_id].originalString.Contains("FAIL") && _id != 5)
                    {
                        SoundManager.main.PlayOneShot("MouseDrop");
                    }
                    else
                    {
                        // seqAudio toggles between 0 and 1 after each alternating sound, so
                        // consecutive clicks swap clips.
                        SoundManager.main.PlayOneShot(seqAudio == 0 ? "Mouse1" : "Mouse2");
                        seqAudio = seqAudio == 0 ? 1 : 0;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Starts a run in the open region and country: it records the country, sets the
        /// GameManager's current region, initializes that region with the country and a final
        /// argument of 0, and then sends "Enter" to the main menu's MENU FSM.
        /// </summary>
        public void Deploy()
        {
            runSelectedCountryID = selectedCountry;
            GameManager.main.curSelectedRegion = selectedRegion;
            // The region is set up before the FSM event is sent, so it is initialized by the time
            // the menu reacts to "Enter".
            GameManager.main.InitializeRegion(selectedRegion, selectedCountry, 0);
            PlayMakerUtils.SendEventToGameObjectFsmByName(null, mainMenuFSM, "MENU", "Enter", null);
        }

        /// <summary>
        /// Sets the run country to 0, the first country, not to -1.
        /// </summary>
        public void ResetSelectedCountry()
        {
            runSelectedCountryID = 0;
        }
        #endregion

        /// <summary>
        /// Stat options shown on statistics page 0, one per row; row i uses statOptions[i].
        /// </summary>
        public List<StatOption> statOptions = new List<StatOption>();

        /// <summary>
        /// Alternates 0 and 1 to swap between the two click sounds.
        /// </summary>
        int seqAudio = 0;
    }

    /// <summary>
    /// One statistics row that cycles through several stats. stats and namings are parallel lists,
    /// and currentStat indexes both, so namings needs at least as many entries as stats.
    /// </summary>
    [Serializable]
    public class StatOption
    {
        /// <summary>
        /// Index of the stat shown now; Next moves it forward and wraps it.
        /// </summary>
        public int currentStat;
        public List<StatType> stats = new List<StatType>();
        public List<string> namings = new List<string>();

        /// <summary>
        /// Reads stats at currentStat, so currentStat must be a valid index into stats.
        /// </summary>
        public StatType GetCurrentStatType()
        {
            return stats[currentStat];
        }
        public string GetCurrentName()
        {
            return namings[currentStat];
        }
        /// <summary>
        /// Moves to the next stat and wraps to 0 past the end. Example: with 3 stats, 0 → 1 → 2 →
        /// 0.
        /// </summary>
        public void Next()
        {
            currentStat++;
            if (currentStat >= stats.Count)
            {
                currentStat = 0;
            }
        }
    }
}
