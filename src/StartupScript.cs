/*
 * Runs an endless, timed slideshow as a coroutine. Each pass restores layout, font sizes, colours
 * and toggle labels from PlayerPrefs, or uses fixed defaults when "modelX" is absent. It then
 * steps captions, markers, rain sheets and the storm through scenes separated by real-time waits.
 * A parallel goTimeBar coroutine counts elapsed seconds and widens a bar, and MoveStorm coroutines
 * slide the storm between fixed local positions. The special highlight colour travels only through
 * the specialR/G/B label texts, which the slideshow parses into a rich-text hex colour, so those
 * labels must hold byte numbers before a caption uses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class StartupScript : MonoBehaviour
{
    public Text centerTitle;
    public Text centerText;
    public GameObject TitleObject;
    public GameObject TextObject;

    /// <summary>
    /// Number of one-second ticks goTimeBar runs; the bar reaches full width on tick maxTime, and a
    /// value of zero or less gives no ticks, so the bar stays at zero width.
    /// </summary>
    public float maxTime;

    public GameObject timeBar;
    public Text timeText;

    public GameObject AstoriaSign;
    public GameObject TheDallesSign;

    public GameObject AstoriaCircle;
    public GameObject TheDallesCircle;

    public GameObject DistanceArrow;

    public GameObject StormSystem;
    public GameObject RainSheet1;
    public GameObject RainSheet2;
    public GameObject RainSheet3;

    public GameObject RainCloud;

    public GameObject TextPanel;

    public GameObject MapShadows;

    public GameObject theModel;
    public GameObject ControlMenu;
    public GameObject TextMenu;
    public GameObject ColorMenu;
    public GameObject ColorLabels;

    public GameObject theSet;

    /// <summary>
    /// These labels both show and store the colour values; the special ones are read back with
    /// byte.Parse, so text that is not a number from 0 to 255 throws and ends the slideshow
    /// coroutine.
    /// </summary>
    public Text titleRvalue;
    public Text titleGvalue;
    public Text titleBvalue;
    public Text textRvalue;
    public Text textGvalue;
    public Text textBvalue;
    public Text specialRvalue;
    public Text specialGvalue;
    public Text specialBvalue;

    public Text mapToggleText;
    public Text dotToggleText;

    public GameObject theMap;

    /// <summary>
    /// Returns the RectTransform's rect, or an all-zero Rect when the object is null (logged) or
    /// has no RectTransform (not logged).
    /// </summary>
    public static Rect Get_Rect(GameObject gameObject)
    {
        if (gameObject != null)
        {
            RectTransform recTran = gameObject.GetComponent<RectTransform>();
            if (recTran != null)
            {
                return recTran.rect;
            }
        }
        else
        {
            Debug.Log("Game object is null.");
        }

        return new Rect();
    }

    /// <summary>
    /// sizeDelta is the size relative to the anchors, so it equals the drawn width and height only
    /// when the anchors coincide; null objects or missing RectTransforms are silently ignored.
    /// </summary>
    public static void Set_Size(GameObject gameObject, float width, float height)
    {
        if (gameObject != null)
        {
            RectTransform recTran = gameObject.GetComponent<RectTransform>();
            if (recTran != null)
            {
                recTran.sizeDelta = new Vector2(width, height);
            }
        }
    }

    /// <summary>
    /// anchoredPosition offsets the pivot from the anchor reference point; null objects or missing
    /// RectTransforms are silently ignored.
    /// </summary>
    public static void Set_Location(GameObject gameObject, float xLoc, float yLoc)
    {
        if (gameObject != null)
        {
            RectTransform recTran = gameObject.GetComponent<RectTransform>();
            if (recTran != null)
            {
                recTran.anchoredPosition = new Vector2(xLoc, yLoc);
            }
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // Menus and the set start hidden every launch; nothing in this class reopens them.
        ControlMenu.SetActive(false);
        TextMenu.SetActive(false);
        ColorMenu.SetActive(false);
        ColorLabels.SetActive(false);
        theSet.SetActive(false);

        // Started by name, so only the string overload of StopCoroutine can halt it.
        StartCoroutine("goSlideShow");
    }

    IEnumerator goSlideShow()
    {

        // One pass waits 93 seconds in total, adding up every WaitForSecondsRealtime below, and
        // then starts over.
        while (true)
        {
            // Restarted every pass, which resets the bar to zero width and the clock to 00:00; the
            // StopCoroutine at the loop's end ensures only one timer runs.
            StartCoroutine("goTimeBar");

            // The single "modelX" key gates the whole saved layout; PlayerPrefs.GetFloat and
            // GetInt return 0 for missing keys, so an incomplete save yields zero positions,
            // rotation components or font sizes.
            if (PlayerPrefs.HasKey("modelX"))
            {
                //theModel
                float mx = PlayerPrefs.GetFloat("modelX");
                float my = PlayerPrefs.GetFloat("modelY");
                float mz = PlayerPrefs.GetFloat("modelZ");
                theModel.transform.position = new Vector3(mx, my, mz);

                float rotx = PlayerPrefs.GetFloat("modelrotX");
                float roty = PlayerPrefs.GetFloat("modelrotY");
                float rotz = PlayerPrefs.GetFloat("modelrotZ");
                float rotw = PlayerPrefs.GetFloat("modelrotW");
                // Built from the four stored raw quaternion components, not Euler angles, so the
                // saved values must be x, y, z and w of a quaternion.
                theModel.transform.rotation = new Quaternion(rotx, roty, rotz, rotw);

                //then titleText
                float tx = PlayerPrefs.GetFloat("titleX");
                float ty = PlayerPrefs.GetFloat("titleY");
                float tz = PlayerPrefs.GetFloat("titleZ");
                TitleObject.transform.localPosition = new Vector3(tx, ty, tz);

                //then textText
                float txtx = PlayerPrefs.GetFloat("textX");
                float txty = PlayerPrefs.GetFloat("textY");
                float txtz = PlayerPrefs.GetFloat("textZ");
                TextObject.transform.localPosition = new Vector3(txtx, txty, txtz);

                int ts = PlayerPrefs.GetInt("titleF");
                int txs = PlayerPrefs.GetInt("textF");
                // The title size set here is overridden by the fixed 64 applied after this block
                // on every pass.
                centerTitle.fontSize = ts;
                centerText.fontSize = txs;

                // Only "titleR" is checked; the text colour keys in the same block read as 0
                // (black) if missing. The byte casts wrap out-of-range ints, for example 300
                // becomes 44.
                if (PlayerPrefs.HasKey("titleR"))
                {
                    byte tcr = (byte)PlayerPrefs.GetInt("titleR");
                    byte tcg = (byte)PlayerPrefs.GetInt("titleG");
                    byte tcb = (byte)PlayerPrefs.GetInt("titleB");

                    centerTitle.color = new Color32(tcr, tcg, tcb, 255);

                    // Mirrors the restored values into the colour-menu labels so the menu shows
                    // what is applied.
                    titleRvalue.text = tcr.ToString();
                    titleGvalue.text = tcg.ToString();
                    titleBvalue.text = tcb.ToString();

                    tcr = (byte)PlayerPrefs.GetInt("textR");
                    tcg = (byte)PlayerPrefs.GetInt("textG");
                    tcb = (byte)PlayerPrefs.GetInt("textB");

                    centerText.color = new Color32(tcr, tcg, tcb, 255);

                    textRvalue.text = tcr.ToString();
                    textGvalue.text = tcg.ToString();
                    textBvalue.text = tcb.ToString();
                }

                // The special colour is never applied to a Text here; it is only written into the
                // labels that the slideshow parses later. Without the key, the labels keep their
                // scene text.
                if (PlayerPrefs.HasKey("specialR"))
                {
                    byte tcr = (byte)PlayerPrefs.GetInt("specialR");
                    byte tcg = (byte)PlayerPrefs.GetInt("specialG");
                    byte tcb = (byte)PlayerPrefs.GetInt("specialB");

                    specialRvalue.text = tcr.ToString();
                    specialGvalue.text = tcg.ToString();
                    specialBvalue.text = tcb.ToString();
                }

                // A value of 1 shows the map; any other value hides it. The label names the action
                // the toggle would take next.
                if (PlayerPrefs.HasKey("map"))
                {
                    int mapState = PlayerPrefs.GetInt("map");
                    if (mapState == 1)
                    {
                        theMap.SetActive(true);
                        mapToggleText.text = "HIDE MAP";
                    }
                    else
                    {
                        theMap.SetActive(false);
                        mapToggleText.text = "SHOW MAP";
                    }
                }

                // Only the label changes here; the circles themselves are set when they first
                // appear in the slideshow.
                if (PlayerPrefs.HasKey("dot"))
                {
                    int dotState = PlayerPrefs.GetInt("dot");
                    if (dotState == 1)
                    {
                        dotToggleText.text = "HIDE CIRCLES";
                    }
                    else
                    {
                        dotToggleText.text = "SHOW CIRCLES";
                    }
                }

            }
            else
            {
                // Defaults when nothing is saved: a fixed position, an Euler rotation of (-90, 0,
                // 225) degrees, captions at their parent's origin and sizes 64/42. Colours, map
                // and circle state are left untouched.
                theModel.transform.position = new Vector3(-1f, -40f, 180f);
                Vector3 newRot = new Vector3(-90f, 0f, 225f);
                theModel.transform.rotation = Quaternion.Euler(newRot);

                TitleObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                TextObject.transform.localPosition = new Vector3(0f, 0f, 0f);

                centerTitle.fontSize = 64;
                centerText.fontSize = 42;
            }

            // Applied on every pass after the restore, so the title always starts at 64 regardless
            // of "titleF".
            centerTitle.fontSize = 64;
            centerTitle.text = "Northwest Rain\nShadows";
            centerText.text = string.Empty;

            // Storm starting point. The same point is reused when the second scene resets the
            // storm.
            StormSystem.transform.localPosition = new Vector3(0.219f, -0.912f, 0.058f);

            // Reset to 2 because the descent scenes shrink the cloud to 1.8, 1.6 and 1.4.
            RainCloud.transform.localScale = new Vector3(2f, 2f, 2f);

            // All sheets are re-enabled here because the scenes turn them off one by one.
            RainSheet1.SetActive(true);
            RainSheet2.SetActive(true);
            RainSheet3.SetActive(true);

            // Kept hidden until the final scene shows the shadows.
            MapShadows.SetActive(false);

            // Real-time waits ignore Time.timeScale, but MoveStorm uses scaled Time.time, so at
            // any scale other than 1 the storm motion drifts from the caption timing.
            yield return new WaitForSecondsRealtime(3f);


            centerTitle.fontSize = 64;
            centerText.text = "From Astoria to The Dalles,\na little over 140 miles,\naverage annual rainfall\ndecreases by 53 inches";

            yield return new WaitForSecondsRealtime(2f);

            // The circles change only when a "dot" preference exists; otherwise they keep their
            // scene state, while the signs below always appear.
            if (PlayerPrefs.HasKey("dot"))
            {
                int dotState = PlayerPrefs.GetInt("dot");
                if (dotState == 1)
                {
                    AstoriaCircle.SetActive(true);
                    TheDallesCircle.SetActive(true);
                }
                else
                {
                    AstoriaCircle.SetActive(false);
                    TheDallesCircle.SetActive(false);
                }
            }

            AstoriaSign.SetActive(true);
            TheDallesSign.SetActive(true);

            yield return new WaitForSecondsRealtime(1f);

            DistanceArrow.SetActive(true);

            yield return new WaitForSecondsRealtime(10f);

            centerText.text = string.Empty;

            yield return new WaitForSecondsRealtime(1f);


            // The labels are converted to uppercase two-digit hex. For example, 255, 128, 0 gives
            // "FF8000" and the markup <color=#FF8000>, which renders only if the Text has rich
            // text enabled.
            byte sRval = byte.Parse(specialRvalue.text);
            byte sGval = byte.Parse(specialGvalue.text);
            byte sBval = byte.Parse(specialBvalue.text);

            string sRs = sRval.ToString("X2");
            string sGs = sGval.ToString("X2");
            string sBs = sBval.ToString("X2");

            string sColor = sRs + sGs + sBs;

            centerText.text = "Witness the Journey of Pacific\nweather fronts across the\nCascade range, producing a\ndramatic precipitation decrease:\na <color=#" + sColor + ">" + "<b>" + "rain shadow" + "</b>" + "</color>";

            Vector3 currentPos = StormSystem.transform.localPosition;
            Vector3 newPos = new Vector3(0.2269f, -0.2573f, 0.058f);
            // Not awaited: the storm moves in parallel, and the following 6 seconds of waits
            // outlast its 4-second glide before the next move starts.
            StartCoroutine(MoveStorm(currentPos, newPos, 4.0f));

            yield return new WaitForSecondsRealtime(5f);

            yield return new WaitForSecondsRealtime(1f);

            // The rain sheets drop out one at a time (2, then 3, then 1) as the storm crosses.
            RainSheet2.SetActive(false);


            // Chaining from the previous target, instead of reading the transform, keeps each
            // glide's start exact even if the last move ended a frame early.
            currentPos = newPos;
            newPos = new Vector3(-0.2672f, 0.2168f, 0.058f);
            StartCoroutine(MoveStorm(currentPos, newPos, 4.0f));

            yield return new WaitForSecondsRealtime(2f);

            RainSheet3.SetActive(false);

            yield return new WaitForSecondsRealtime(2f);

            yield return new WaitForSecondsRealtime(2f);

            RainSheet1.SetActive(false);

            currentPos = newPos;
            newPos = new Vector3(-0.928f, 0.235f, 0.058f);
            StartCoroutine(MoveStorm(currentPos, newPos, 4.0f));

            yield return new WaitForSecondsRealtime(4f);




            centerTitle.text = string.Empty;
            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(2f);


            centerTitle.text = "Pacific Origins";
            centerText.text = "The relatively flat surface of the\nocean provides ample moisture\nas storms travel eastward\ntoward the Cascades";

            // This scene keeps only the Astoria markers.
            TheDallesCircle.SetActive(false);
            TheDallesSign.SetActive(false);
            DistanceArrow.SetActive(false);

            // The storm snaps back to the start for a second crossing.
            StormSystem.transform.localPosition = new Vector3(0.219f, -0.912f, 0.058f);

            RainSheet1.SetActive(true);
            RainSheet2.SetActive(true);
            RainSheet3.SetActive(true);

            currentPos = StormSystem.transform.localPosition;
            newPos = new Vector3(0.2269f, -0.2573f, 0.058f);
            StartCoroutine(MoveStorm(currentPos, newPos, 4.0f));

            yield return new WaitForSecondsRealtime(6f);


            centerTitle.text = string.Empty;
            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(2f);


            centerTitle.text = "Ascending the\nCascades";

            Vector3 newDir = new Vector3(375f, 0f, 0f);
            // World-space moves of the text panel along x. This +375, the later -600 and the final
            // +225 sum to zero, so the panel is back in place for the next pass.
            TextPanel.transform.Translate(newDir, Space.World);

            centerText.text = "As storms move inland,\nthey begin to climb the\nCascade Range";


            currentPos = newPos;
            newPos = new Vector3(0.097f, -0.127f, 0.129f);
            StartCoroutine(MoveStorm(currentPos, newPos, 5.0f));

            yield return new WaitForSecondsRealtime(5f);

            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(1f);
            centerText.text = "As the storms\nclimb, the rising\nmoist air cools...";


            currentPos = newPos;
            newPos = new Vector3(0.023f, -0.053f, 0.222f);
            StartCoroutine(MoveStorm(currentPos, newPos, 5.0f));

            yield return new WaitForSecondsRealtime(5f);

            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(1f);
            centerText.text = "...and creates\nprecipitation that falls\nmostly on the windward\nside of the Range";


            currentPos = newPos;
            newPos = new Vector3(-0.048f, 0.018f, 0.312f);
            StartCoroutine(MoveStorm(currentPos, newPos, 5.0f));

            yield return new WaitForSecondsRealtime(5f);




            centerTitle.text = string.Empty;
            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(2f);


            centerTitle.text = "Descending the\nCascades";

            newDir = new Vector3(-600f, 0f, 0f);
            TextPanel.transform.Translate(newDir, Space.World);

            centerText.text = "Most moisture has\nbeen removed from\nthe system...";

            AstoriaSign.SetActive(false);
            if (PlayerPrefs.HasKey("dot"))
            {
                int dotState = PlayerPrefs.GetInt("dot");
                if (dotState == 1)
                {
                    TheDallesCircle.SetActive(true);
                }
                else
                {
                    TheDallesCircle.SetActive(false);
                }
            }
            TheDallesSign.SetActive(true);


            RainSheet2.SetActive(false);
            RainSheet3.SetActive(false);

            // The cloud shrinks stepwise through the descent: 1.8, then 1.6, then 1.4.
            RainCloud.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);


            currentPos = newPos;
            newPos = new Vector3(0.011f, 0.211f, 0.312f);
            StartCoroutine(MoveStorm(currentPos, newPos, 6.0f));

            yield return new WaitForSecondsRealtime(5f);

            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(1f);
            centerText.text = "...leaving drier air on\nthe east side of the\nmountain as it\ndescends";

            RainCloud.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);

            currentPos = newPos;
            newPos = new Vector3(-0.182f, 0.152f, 0.194f);
            StartCoroutine(MoveStorm(currentPos, newPos, 6.0f));

            yield return new WaitForSecondsRealtime(5f);





            centerTitle.text = string.Empty;
            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(2f);


            centerTitle.text = "Shadowing\nThe Dalles";
            centerText.text = "By the time the\nweather reaches\nThe Dalles it is mostly\nwrung out, creating a\ndesert-like region";

            RainSheet1.SetActive(false);

            RainCloud.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);


            currentPos = newPos;
            newPos = new Vector3(-0.2672f, 0.2168f, 0.058f);
            StartCoroutine(MoveStorm(currentPos, newPos, 5.0f));

            yield return new WaitForSecondsRealtime(7f);

            // The map shadows appear only in the final scene and are hidden again at the top of
            // the next pass.
            MapShadows.SetActive(true);

            newDir = new Vector3(225f, 0f, 0f);
            TextPanel.transform.Translate(newDir, Space.World);

            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(1f);

            sRval = byte.Parse(specialRvalue.text);
            sGval = byte.Parse(specialGvalue.text);
            sBval = byte.Parse(specialBvalue.text);

            sRs = sRval.ToString("X2");
            sGs = sGval.ToString("X2");
            sBs = sBval.ToString("X2");

            sColor = sRs + sGs + sBs;

            centerText.text = "The impact of the\nCascade Range on the\nincoming Pacific weather\nfronts creates a phenomenon\nknown as a <color=#" + sColor + ">" + "<b>" + "rain shadow" + "</b>" + "</color>";

            currentPos = newPos;
            newPos = new Vector3(-0.928f, 0.235f, 0.058f);
            StartCoroutine(MoveStorm(currentPos, newPos, 8.0f));

            yield return new WaitForSecondsRealtime(8f);

            // Clears The Dalles markers before the loop restarts and the title screen returns.
            TheDallesCircle.SetActive(false);
            TheDallesSign.SetActive(false);


            centerTitle.text = string.Empty;
            centerText.text = string.Empty;
            yield return new WaitForSecondsRealtime(2f);







            // Stopped by name, matching the string StartCoroutine at the top of the loop.
            StopCoroutine("goTimeBar");

        }




    }

    /// <summary>
    /// Fills the bar one second at a time. Each tick i sets the width to (i + 1) / maxTime * 1720
    /// at a fixed height of 40. For example, with maxTime 93 the first tick is about 18.5 wide, and
    /// tick 93 reaches 1720.
    /// </summary>
    IEnumerator goTimeBar()
    {
        int minPassed = 0;
        int secPassed = 0;

        timeText.text = "00:00";

        Set_Size(timeBar, 0f, 40f);

        yield return new WaitForSecondsRealtime(1f);

        for (float i = 0; i < maxTime; i++)
        {
            float progress = (i + 1f) / maxTime;

            float length = progress * 1720f;

            Set_Size(timeBar, length, 40f);

            secPassed++;
            // The seconds roll over after 59, so the 60th tick shows "01:00".
            if (secPassed > 59)
            {
                secPassed = 0;
                minPassed++;
            }

            string secString = secPassed.ToString("00");
            string minString = minPassed.ToString("00");

            timeText.text = minString + ":" + secString;

            yield return new WaitForSecondsRealtime(1f);


        }






    }

    /// <summary>
    /// Linearly interpolates by elapsed scaled time. For example, with duration 4, one second in
    /// gives t = 0.25, a quarter of the way. A duration of zero or less skips the loop, and a
    /// frozen Time.time at timeScale 0 never ends it.
    /// </summary>
    IEnumerator MoveStorm(Vector3 source, Vector3 target, float duration)
    {
        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            StormSystem.transform.localPosition = Vector3.Lerp(source, target, (Time.time - startTime) / duration);
            yield return null;
        }
        // The last in-loop frame usually has t just below 1, so the storm is snapped exactly onto
        // the target.
        StormSystem.transform.localPosition = target;
    }


}
