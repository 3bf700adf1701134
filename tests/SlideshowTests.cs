/*
 * Tests the slideshow script through its public fields. Each test starts from the first frame of a
 * fresh scene, moves the engine clock with Wait, and asserts captions, shown or hidden objects,
 * transforms, the time bar and restored preferences. Restore tests write preferences and then call
 * NextRun, so the values are read by a new scene. Wait calls add up, so each check happens at the
 * running total of seconds since start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SlideshowTests : SceneTest
{
    [Fact]
    public void Start_HidesMenusAndSet_StepsCaptions_StartsOverAt93()
    {
        Assert.False(s.ControlMenu.activeSelf || s.TextMenu.activeSelf || s.ColorMenu.activeSelf || s.ColorLabels.activeSelf || s.theSet.activeSelf);
        Assert.Equal("Northwest Rain\nShadows", s.centerTitle.text);
        // Each Wait adds to the clock, so these checks fall at 3, 35 and 93 seconds; at 93 the
        // show is back at its opening title with an empty caption and a 00:00 clock.
        Wait(3);
        Assert.StartsWith("From Astoria to The Dalles,", s.centerText.text);
        Wait(32);
        Assert.Equal("Pacific Origins", s.centerTitle.text);
        Wait(58);
        Assert.Equal("Northwest Rain\nShadows", s.centerTitle.text);
        Assert.Equal(string.Empty, s.centerText.text);
        Assert.Equal("00:00", s.timeText.text);
    }

    [Fact]
    public void Restore_SavedLayout_AppliesEverySavedValue()
    {
        // The entries of pose match keys by index: three position values, four quaternion parts,
        // then the title and text offsets.
        float[] pose = { 2f, -30f, 150f, 0.5f, 0.5f, 0.5f, 0.5f, 1f, 2f, 3f, 4f, 5f, 6f };
        string[] keys = { "modelX", "modelY", "modelZ", "modelrotX", "modelrotY", "modelrotZ", "modelrotW", "titleX", "titleY", "titleZ", "textX", "textY", "textZ" };
        for (int i = 0; i < keys.Length; i++)
        {
            PlayerPrefs.SetFloat(keys[i], pose[i]);
        }
        string[] colourKeys = { "titleR", "titleG", "titleB", "textR", "textG", "textB", "specialR", "specialG", "specialB" };
        for (int i = 0; i < colourKeys.Length; i++)
        {
            // The colour values are 10 to 18 in key order, so every label and colour below can be
            // traced to its key.
            PlayerPrefs.SetInt(colourKeys[i], 10 + i);
        }
        PlayerPrefs.SetInt("titleF", 50);
        PlayerPrefs.SetInt("textF", 30);
        PlayerPrefs.SetInt("map", 1);
        PlayerPrefs.SetInt("dot", 1);

        // The preferences only take effect when a new scene starts.
        NextRun();

        Assert.Equal(new Vector3(2f, -30f, 150f), s.theModel.transform.position);
        Assert.Equal(new Quaternion(0.5f, 0.5f, 0.5f, 0.5f), s.theModel.transform.rotation);
        Assert.Equal(new Vector3(1f, 2f, 3f), s.TitleObject.transform.localPosition);
        Assert.Equal(new Vector3(4f, 5f, 6f), s.TextObject.transform.localPosition);
        Assert.Equal(64, s.centerTitle.fontSize);
        Assert.Equal(30, s.centerText.fontSize);
        Assert.Equal(new Color32(10, 11, 12, 255), s.centerTitle.color);
        Assert.Equal(new Color32(13, 14, 15, 255), s.centerText.color);
        // Labels are compared in the same order as colourKeys, so "10" belongs to titleR and "18"
        // to specialB.
        Assert.Equal(new[] { "10", "11", "12", "13", "14", "15", "16", "17", "18" }, new[] { s.titleRvalue, s.titleGvalue, s.titleBvalue, s.textRvalue, s.textGvalue, s.textBvalue, s.specialRvalue, s.specialGvalue, s.specialBvalue }.Select(label => label.text));
        Assert.True(s.theMap.activeSelf);
        Assert.Equal("HIDE MAP", s.mapToggleText.text);
        Assert.Equal("HIDE CIRCLES", s.dotToggleText.text);
    }

    [Fact]
    public void Restore_OnlyModelXSaved_ZerosTheRestAndLeavesColoursAndLabels()
    {
        // Keys that were never saved come back as zero. That gives the all-zero quaternion and a
        // text font size of 0, while the colour and the special label assertions show values that
        // were not taken from preferences.
        PlayerPrefs.SetFloat("modelX", 3f);
        NextRun();
        Assert.Equal(new Vector3(3f, 0f, 0f), s.theModel.transform.position);
        Assert.Equal(new Quaternion(0f, 0f, 0f, 0f), s.theModel.transform.rotation);
        Assert.Equal(0, s.centerText.fontSize);
        Assert.Equal(new Color32(255, 255, 255, 255), s.centerTitle.color);
        Assert.Equal("0", s.specialRvalue.text);
        Assert.False(s.theMap.activeSelf);
        Assert.Equal("SHOW CIRCLES", s.dotToggleText.text);
    }

    [Fact]
    public void Restore_NothingSaved_PutsBackTheDefaultsEveryPass()
    {
        // Button moves made before the 93-second restart must be undone when nothing is saved, so
        // the asserts below expect the default pose and size.
        b.moveModelUp();
        b.rotateModelUp();
        b.moveTextLeft();
        b.textGrow();
        Wait(93);
        Assert.Equal(new Vector3(-1f, -40f, 180f), s.theModel.transform.position);
        // Near is used because a quaternion built from Euler angles carries float rounding.
        Near(Quaternion.Euler(new Vector3(-90f, 0f, 225f)), s.theModel.transform.rotation);
        Assert.Equal(new Vector3(0f, 0f, 0f), s.TextObject.transform.localPosition);
        Assert.Equal(42, s.centerText.fontSize);
    }

    [Fact]
    public void Scenes_ShowMarkersSheetsCloudPanelShadowsAndSpecialCaption()
    {
        s.specialRvalue.text = "255";
        s.specialGvalue.text = "128";
        // The running totals are 5, 6, 17, 23, 25, 29, 43, 62, 75, 82 and 93 seconds.
        Wait(5);
        Assert.True(s.AstoriaSign.activeSelf && s.TheDallesSign.activeSelf);
        Assert.False(s.DistanceArrow.activeSelf);
        Wait(1);
        Assert.True(s.DistanceArrow.activeSelf);
        Wait(11);
        // The colour tag is built from the special labels in hex: 255 becomes FF and 128 becomes
        // 80.
        Assert.EndsWith("a <color=#FF80FF><b>rain shadow</b></color>", s.centerText.text);
        Wait(6);
        Assert.False(s.RainSheet2.activeSelf);
        Assert.True(s.RainSheet3.activeSelf);
        Wait(2);
        Assert.False(s.RainSheet3.activeSelf);
        Wait(4);
        Assert.False(s.RainSheet1.activeSelf);
        Wait(14);
        Assert.Equal(new Vector3(375f, 0f, 0f), s.TextPanel.transform.localPosition);
        Wait(19);
        Assert.Equal(new Vector3(-225f, 0f, 0f), s.TextPanel.transform.localPosition);
        Assert.Equal(new Vector3(1.8f, 1.8f, 1.8f), s.RainCloud.transform.localScale);
        Assert.False(s.AstoriaSign.activeSelf);
        Wait(13);
        Assert.Equal(1.4f, s.RainCloud.transform.localScale.x);
        Assert.False(s.MapShadows.activeSelf);
        Wait(7);
        Assert.True(s.MapShadows.activeSelf);
        Assert.Equal(new Vector3(0f, 0f, 0f), s.TextPanel.transform.localPosition);
        Wait(11);
        Assert.False(s.MapShadows.activeSelf);
        Assert.True(s.RainSheet1.activeSelf && s.RainSheet2.activeSelf && s.RainSheet3.activeSelf);
        Assert.Equal(2f, s.RainCloud.transform.localScale.x);
    }

    [Theory]
    [InlineData(1, false, true)]
    [InlineData(0, true, false)]
    [InlineData(null, true, true)]
    public void Scenes_CirclesFollowTheDotPreference(int? dot, bool shownBefore, bool shownAt5)
    {
        // With null no preference is written. The 1 and 0 rows start from the opposite state, so a
        // pass shows that the scene changed the circles.
        if (dot.HasValue)
        {
            PlayerPrefs.SetInt("dot", dot.Value);
        }
        s.AstoriaCircle.SetActive(shownBefore);
        s.TheDallesCircle.SetActive(shownBefore);
        Wait(5);
        Assert.Equal(shownAt5, s.AstoriaCircle.activeSelf);
        Assert.Equal(shownAt5, s.TheDallesCircle.activeSelf);
    }

    [Fact]
    public void Scenes_SpecialLabelNotAByte_EndsTheSlideshowButNotTheClock()
    {
        // A special label that is not a byte raises a FormatException. The log shows it, the
        // captions stop before "Pacific Origins", and the clock still reaches 00:35.
        s.specialBvalue.text = "blue";
        Wait(35);
        Assert.Contains("FormatException", log.ToString());
        Assert.Equal(string.Empty, s.centerText.text);
        Assert.NotEqual("Pacific Origins", s.centerTitle.text);
        Assert.Equal("00:35", s.timeText.text);
    }

    [Fact]
    public void MoveStorm_GlidesByTimeAndSnapsOntoTheTarget()
    {
        Wait(17);
        Assert.Equal(new Vector3(0.219f, -0.912f, 0.058f), s.StormSystem.transform.localPosition);
        Wait(2);
        // Two seconds after the start point the storm sits halfway between start and target, which
        // shows it moves in proportion to elapsed time. At 21 seconds the exact equality shows it
        // ends precisely on the target.
        Near(new Vector3((0.219f + 0.2269f) / 2f, (-0.912f - 0.2573f) / 2f, 0.058f), s.StormSystem.transform.localPosition);
        Wait(2);
        Assert.Equal(new Vector3(0.2269f, -0.2573f, 0.058f), s.StormSystem.transform.localPosition);
    }

    [Fact]
    public void TimeBar_WidensEachSecondAndCountsMinutes()
    {
        Assert.Equal(0f, StartupScript.Get_Rect(s.timeBar).width);
        Wait(1);
        Rect bar = StartupScript.Get_Rect(s.timeBar);
        // Each second adds 1720/93, about 18.49, to the width. After 92 seconds the width is
        // 1720*92/93 and the clock reads 01:32.
        Near(1720f / 93f, bar.width);
        Assert.Equal(40f, bar.height);
        Assert.Equal("00:01", s.timeText.text);
        Wait(59);
        Assert.Equal("01:00", s.timeText.text);
        Wait(32);
        Near(1720f * 92f / 93f, StartupScript.Get_Rect(s.timeBar).width);
        Assert.Equal("01:32", s.timeText.text);
    }

    [Fact]
    public void TimeBar_MaxTimeZero_NoTicks()
    {
        // With maxTime at zero, neither the bar nor the clock advances.
        s.maxTime = 0f;
        Wait(5);
        Assert.Equal(0f, StartupScript.Get_Rect(s.timeBar).width);
        Assert.Equal("00:00", s.timeText.text);
    }

    [Fact]
    public void RectHelpers_SetAndReadARectTransform()
    {
        StartupScript.Set_Size(s.TextPanel, 300f, 120f);
        StartupScript.Set_Location(s.TextPanel, 10f, -20f);
        Rect rect = StartupScript.Get_Rect(s.TextPanel);
        // The rect is centred on its position: size 300 by 120 gives x = -150 and y = -60.
        Assert.Equal(new Rect(-150f, -60f, 300f, 120f), rect);
        Assert.Equal(new Vector3(10f, -20f, 0f), s.TextPanel.transform.localPosition);
    }

    [Fact]
    public void RectHelpers_NullOrNoRectTransform_ZeroRectAndNoChange()
    {
        // A null object logs the message and returns an empty Rect. An object with no
        // RectTransform, such as the model, also gives an empty Rect, and its position stays at
        // the default.
        Assert.Equal(new Rect(), StartupScript.Get_Rect(null));
        Assert.Contains("Game object is null.", log.ToString());
        Assert.Equal(new Rect(), StartupScript.Get_Rect(s.theModel));
        StartupScript.Set_Size(null, 1f, 1f);
        StartupScript.Set_Location(null, 1f, 1f);
        StartupScript.Set_Location(s.theModel, 1f, 1f);
        Assert.Equal(new Vector3(-1f, -40f, 180f), s.theModel.transform.position);
    }
}
