/*
 * Presses CameraControlScript's buttons by calling them directly on the inherited b, then checks
 * the labels, Text colours and sizes, caption positions and the model's Transform. Colour buttons
 * step a channel by 8 away from the bounds. Caption moves and sizes step by 1, model moves by 0.5
 * and rotations by one degree. The last test follows setModel through a reset screen, a wait and a
 * next run, and expects the saved state back each time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonTests : SceneTest
{
    [Fact]
    public void ToggleMap_TwiceShowsThenHidesTheMap()
    {
        // The first press must show the map and relabel the button, so the scene has to start with
        // the map hidden and labelled SHOW MAP.
        b.ToggleMap();
        Assert.True(b.theMap.activeSelf);
        Assert.Equal("HIDE MAP", b.mapToggleText.text);
        b.ToggleMap();
        Assert.False(b.theMap.activeSelf);
        Assert.Equal("SHOW MAP", b.mapToggleText.text);
    }

    [Fact]
    public void ToggleDots_TwiceFlipsTheLabelBack()
    {
        b.ToggleDots();
        Assert.Equal("HIDE CIRCLES", b.dotToggleText.text);
        b.ToggleDots();
        Assert.Equal("SHOW CIRCLES", b.dotToggleText.text);
    }

    [Fact]
    public void TitleColour_EachButtonStepsItsChannelAndColoursTheTitle()
    {
        // From 255 each minus leaves 247, so two green presses give 239 while alpha stays 255. The
        // plus presses bring red and green back to 255, and the text colour never changes.
        b.TitleColorRedMinus();
        b.TitleColorGreenMinus();
        b.TitleColorGreenMinus();
        b.TitleColorBlueMinus();
        Assert.Equal(new Color32(247, 239, 247, 255), b.titleText.color);
        b.TitleColorRedPlus();
        b.TitleColorGreenPlus();
        Assert.Equal(new Color32(255, 247, 247, 255), b.titleText.color);
        b.TitleColorBluePlus();
        Assert.Equal("255", b.titleBvalue.text);
        Assert.Equal(new Color32(255, 255, 255, 255), b.textText.color);
    }

    /// <summary>
    /// Each row gives a starting label and what one plus press and, separately, one minus press
    /// leave. For example, 7 gives 15 and 0, and 248 gives 248 and 240.
    /// </summary>
    [Theory]
    [InlineData("0", "7", "0")]
    [InlineData("7", "15", "0")]
    [InlineData("6", "14", "6")]
    [InlineData("248", "248", "240")]
    [InlineData("255", "255", "247")]
    public void TitleColour_BoundsAndTheStepBetween0And7(string start, string afterPlus, string afterMinus)
    {
        // The start is written straight into the label, so the button takes the channel from the
        // label's text. It is rewritten before the minus press so that both presses begin from the
        // same value.
        b.titleRvalue.text = start;
        b.TitleColorRedPlus();
        Assert.Equal(afterPlus, b.titleRvalue.text);
        b.titleRvalue.text = start;
        b.TitleColorRedMinus();
        Assert.Equal(afterMinus, b.titleRvalue.text);
    }

    [Fact]
    public void TextColour_EachButtonStepsItsChannelAndColoursTheText()
    {
        b.TextColorRedMinus();
        b.TextColorGreenMinus();
        b.TextColorBlueMinus();
        b.TextColorBlueMinus();
        // Two blue presses from 255 give 239, and the title colour stays white throughout.
        Assert.Equal(new Color32(247, 247, 239, 255), b.textText.color);
        b.TextColorRedPlus();
        b.TextColorGreenPlus();
        b.TextColorBluePlus();
        Assert.Equal(new Color32(255, 255, 247, 255), b.textText.color);
        Assert.Equal(new Color32(255, 255, 255, 255), b.titleText.color);
    }

    [Fact]
    public void SpecialColour_ChangesTheLabelsOnly()
    {
        // Red 0 plus gives 7, green 167 minus gives 159 and blue 255 minus gives 247. The reverse
        // presses return all three, and neither caption's colour changes.
        b.SpecialColorRedPlus();
        b.SpecialColorGreenMinus();
        b.SpecialColorBlueMinus();
        Assert.Equal(new[] { "7", "159", "247" }, new[] { b.specialRvalue.text, b.specialGvalue.text, b.specialBvalue.text });
        b.SpecialColorRedMinus();
        b.SpecialColorGreenPlus();
        b.SpecialColorBluePlus();
        Assert.Equal(new[] { "0", "167", "255" }, new[] { b.specialRvalue.text, b.specialGvalue.text, b.specialBvalue.text });
        Assert.Equal(new Color32(255, 255, 255, 255), b.titleText.color);
        Assert.Equal(new Color32(255, 255, 255, 255), b.textText.color);
    }

    [Fact]
    public void Captions_MoveAndResize()
    {
        // Captions move one unit per press: up twice, down once, left once and right twice end at
        // (1, 1, 0). Sizes move one point, so 64 + 2 − 1 = 65 and 42 − 2 + 1 = 41.
        b.moveTitleUp();
        b.moveTitleUp();
        b.moveTitleLeft();
        b.moveTitleDown();
        b.moveTitleRight();
        b.moveTitleRight();
        b.moveTextDown();
        b.moveTextLeft();
        b.moveTextUp();
        b.moveTextUp();
        b.moveTextRight();
        b.moveTextRight();
        Assert.Equal(new Vector3(1f, 1f, 0f), b.theTitle.transform.localPosition);
        Assert.Equal(new Vector3(1f, 1f, 0f), b.theText.transform.localPosition);
        b.titleGrow();
        b.titleGrow();
        b.titleShrink();
        b.textShrink();
        b.textShrink();
        b.textGrow();
        Assert.Equal(65, b.titleText.fontSize);
        Assert.Equal(41, b.textText.fontSize);
    }

    [Fact]
    public void TextReset_PutsBackSizesPositionsColoursAndLabels()
    {
        b.moveTitleUp();
        b.moveTextLeft();
        b.titleShrink();
        b.textGrow();
        b.TitleColorRedMinus();
        b.TextColorBlueMinus();
        b.SpecialColorRedPlus();
        // A single textReset undoes size, position and colour changes on both captions and on all
        // nine labels, the special ones included.
        b.textReset();
        Assert.Equal(64, b.titleText.fontSize);
        Assert.Equal(42, b.textText.fontSize);
        Assert.Equal(new Vector3(0f, 0f, 0f), b.theTitle.transform.localPosition);
        Assert.Equal(new Vector3(0f, 0f, 0f), b.theText.transform.localPosition);
        Assert.Equal(new Color32(255, 255, 255, 255), b.titleText.color);
        Assert.Equal(new Color32(255, 255, 255, 255), b.textText.color);
        Assert.Equal(new[] { "255", "255", "255", "255", "255", "255", "0", "167", "255" }, new[] { b.titleRvalue, b.titleGvalue, b.titleBvalue, b.textRvalue, b.textGvalue, b.textBvalue, b.specialRvalue, b.specialGvalue, b.specialBvalue }.Select(label => label.text));
    }

    [Fact]
    public void Model_MovesInWorldSpaceAndRotatesAboutItsOwnZAndTheWorldX()
    {
        // Each move is 0.5 in world space from (-1, -40, 180): up raises y, left lowers x and in
        // raises z. So two in presses and one out press leave z at 180.5.
        b.moveModelUp();
        b.moveModelLeft();
        b.moveModelIn();
        b.moveModelIn();
        b.moveModelOut();
        Assert.Equal(new Vector3(-1.5f, -39.5f, 180.5f), b.theModel.transform.position);
        b.moveModelDown();
        b.moveModelRight();
        b.moveModelOut();
        Assert.Equal(new Vector3(-1f, -40f, 180f), b.theModel.transform.position);

        // Left and right change the Euler z by one degree about 225, and up and down change the
        // Euler x about −90.
        b.rotateModelLeft();
        Near(Quaternion.Euler(new Vector3(-90f, 0f, 224f)), b.theModel.transform.rotation);
        b.rotateModelRight();
        b.rotateModelRight();
        Near(Quaternion.Euler(new Vector3(-90f, 0f, 226f)), b.theModel.transform.rotation);
        b.rotateModelLeft();
        b.rotateModelUp();
        Near(Quaternion.Euler(new Vector3(-91f, 0f, 225f)), b.theModel.transform.rotation);
        b.rotateModelDown();
        b.rotateModelDown();
        Near(Quaternion.Euler(new Vector3(-89f, 0f, 225f)), b.theModel.transform.rotation);
    }

    [Fact]
    public void ResetModel_PutsBackThePoseAndShowsTheSet()
    {
        b.moveModelUp();
        b.rotateModelLeft();
        b.rotateModelUp();
        b.resetModel();
        Assert.Equal(new Vector3(-1f, -40f, 180f), b.theModel.transform.position);
        Near(Quaternion.Euler(new Vector3(-90f, 0f, 225f)), b.theModel.transform.rotation);
        Assert.True(b.theSet.activeSelf);
    }

    [Fact]
    public void SetModel_SavesHidesMenusAndSet_TheNextPassAndTheNextRunRestore()
    {
        b.resetModel();
        b.ControlMenu.SetActive(true);
        b.moveModelUp();
        b.rotateModelLeft();
        b.moveTitleUp();
        b.titleGrow();
        b.textShrink();
        b.TitleColorRedMinus();
        b.TextColorGreenMinus();
        b.SpecialColorRedPlus();
        b.ToggleMap();
        b.ToggleDots();
        Quaternion saved = b.theModel.transform.rotation;
        b.setModel();
        Assert.False(b.ControlMenu.activeSelf || b.TextMenu.activeSelf || b.ColorMenu.activeSelf || b.ColorLabels.activeSelf || b.theSet.activeSelf);

        // These undo the on-screen changes, so the checks after the wait can only pass if the
        // state that setModel saved is put back.
        b.textReset();
        b.resetModel();
        b.ToggleMap();
        Wait(93);
        AssertRestored(saved);
        Wait(5);
        Assert.True(s.AstoriaCircle.activeSelf && s.TheDallesCircle.activeSelf);

        // Repeating the checks after NextRun requires the saved state to outlive the scene it was
        // saved from.
        NextRun();
        AssertRestored(saved);
    }

    /// <summary>
    /// Expected values trace to single presses before setModel: y −39.5 is one moveModelUp from
    /// −40, title y 1 is one moveTitleUp, 247 is one minus step, special red 7 is one plus from 0,
    /// and 41 is one textShrink.
    /// </summary>
    private void AssertRestored(Quaternion rotation)
    {
        Assert.Equal(new Vector3(-1f, -39.5f, 180f), b.theModel.transform.position);
        Assert.Equal(rotation, b.theModel.transform.rotation);
        Assert.Equal(new Vector3(0f, 1f, 0f), b.theTitle.transform.localPosition);
        Assert.Equal(64, b.titleText.fontSize);
        Assert.Equal(41, b.textText.fontSize);
        Assert.Equal(new Color32(247, 255, 255, 255), b.titleText.color);
        Assert.Equal(new Color32(255, 247, 255, 255), b.textText.color);
        Assert.Equal("7", b.specialRvalue.text);
        Assert.True(b.theMap.activeSelf);
        Assert.Equal("HIDE MAP", b.mapToggleText.text);
        Assert.Equal("HIDE CIRCLES", b.dotToggleText.text);
    }
}
