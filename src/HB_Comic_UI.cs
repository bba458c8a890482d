/*
 * Plays an intro comic page by page. Each page stays for its PageDurations entry while the Next
 * button is hidden. Awake starts the first page. Later pages advance on a Next click or on any new
 * mouse press or touch seen in Update. Once the last page has run its time, the next advance goes
 * to stage selection, and Skip goes there at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HB_Comic_UI : JS_UIControl
{
    //Function--------------

    public List<GameObject> ComicPages = new List<GameObject>();        //10 pages

    /// <summary>
    /// Indexed by page number, so this list needs at least as many entries as ComicPages.
    /// </summary>
    public List<float> PageDurations = new List<float>()
    { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3};

    private int _CurrentPage = -1;
    private bool _Playing = false;
    private bool _Complete = false;

    public GameObject Next_btn;
    public GameObject Skip_btn;

    //BUtton
    public void Next_btn_Click()
    {
        Debug.Log("Next_btn_Click");
        PlayNextPage();
    }
    public void Skip_btn_Click()
    {
        Debug.Log("Skip_btn_Click");
        _Complete = true;
        LoadNextScene();
    }



    void Awake()
    {
        Next_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Next_btn_Click");
        Skip_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Skip_btn_Click");
        // The index starts at 0 so the first page plays immediately, without waiting for input.
        _CurrentPage = 0;
        PlayNextPage();
    }

    void Update()
    {
        // A click on Next is also a mouse press here, so two advance requests can arrive in one
        // frame. The _Playing guard turns the second into a no-op.
        if (checkTap())
            PlayNextPage();
    }

    private bool checkTap()
    {
        bool tap = false;

        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
        }


        // Handle native touch events
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    tap = true;
                }
            }
        }

        return tap;
    }


    /// <summary>
    /// Marks the intro as seen, then loads stage selection behind the loading scene.
    /// </summary>
    private void LoadNextScene()
    {
        //0: Past intro, 1: init value
        HB_UserPreference.Instance.Set_FirstTime(0);
        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.StageSelection, (int)SceneMap.Loading);
    }


    private void PlayNextPage()
    {
        if (_Complete)
        {
            LoadNextScene();
            return;
        }

        // Input is ignored while a page is still running its duration.
        if (_Playing)
            return;

        _Playing = true;
        StartCoroutine(PlayComic_Co(PageDurations[_CurrentPage]));
    }

    private IEnumerator PlayComic_Co(float duration)
    {

        //cache
        int previousPage = _CurrentPage - 1;
        if (previousPage >= 0)
        {
            ComicPages[previousPage].SetActive(false);
        }

        if (Next_btn)
        {
            Next_btn.SetActive(false);
        }

        ComicPages[_CurrentPage].SetActive(true);
        yield return new WaitForSeconds(duration);

        // After the last page, _Complete makes the next advance load the scene instead of indexing
        // past the list.
        if (_CurrentPage == ComicPages.Count - 1)
        {
            _Complete = true;
        }
        _CurrentPage++;

        _Playing = false;

        if (Next_btn)
        {
            Next_btn.SetActive(true);
        }
    }


}
