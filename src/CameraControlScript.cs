/*
 * Handles the buttons of a control scene: showing or hiding a map, stepping the red, green and
 * blue values of three colour sets, moving and resizing a title and a body text, and moving or
 * rotating a 3D model. Each colour channel's value lives only in the text of its label, so every
 * colour handler parses the label, changes it, writes it back and then builds a Color32 from the
 * three labels of that set. The map and circle states likewise live only in their button captions.
 * setModel writes all of this to PlayerPrefs and hides the editing menus, while textReset and
 * resetModel restore fixed starting values.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps no state of its own beyond the Inspector-assigned references; each public method reads
/// what it needs from those objects and labels at the moment it is called.
/// </summary>
public class CameraControlScript : MonoBehaviour {

	public GameObject theModel; // The model is in the scene, but when not translated from the starting position it will be underground
    public GameObject ControlMenu; // The menus will only be active in the control scene
    public GameObject TextMenu;
    public GameObject ColorMenu;
    public GameObject ColorLabels;
    public GameObject theSet;  // whether the default model has been repositioned from its starting location
    public GameObject theMap;  // Hide and show the map
    public GameObject theScreen; // vuforia targets will have only this game object so we can hide it like the map
    public GameObject theTitle;
    public GameObject theText;
    /// <summary>
    /// The Text components whose font size and colour the handlers change; theTitle and theText are
    /// the objects that get moved.
    /// </summary>
    public Text titleText;
    public Text textText;
    /// <summary>
    /// Labels holding the title colour channels as decimal text from 0 to 255; they are the only
    /// record of those values, read back by every colour handler and by setModel.
    /// </summary>
    public Text titleRvalue;
    public Text titleGvalue;
    public Text titleBvalue;
    public Text textRvalue;
    public Text textGvalue;
    public Text textBvalue;
    /// <summary>
    /// The special set is only stepped and saved in this class; no colour is applied from it here.
    /// </summary>
    public Text specialRvalue;
    public Text specialGvalue;
    public Text specialBvalue;
    /// <summary>
    /// Button captions that double as the on/off state of the map and circles; setModel reads them
    /// to decide what to save.
    /// </summary>
    public Text mapToggleText;
    public Text dotToggleText;
	
	public void ToggleMap() {
		// toggles map, and changes button caption
        if (mapToggleText.text == "SHOW MAP")
        {
            // A caption of SHOW MAP means the map is currently hidden, so pressing shows it and
            // flips the caption; any other caption text falls to the hide branch.
            mapToggleText.text = "HIDE MAP";
            theMap.SetActive(true);
        }
        else
        {
            mapToggleText.text = "SHOW MAP";
            theMap.SetActive(false);
        }
	}

    public void ToggleDots()
    {
        // toggles info dots, but can't change the visibility of the dots (it doesn't exist yet)
        // change button caption.
        if (dotToggleText.text == "SHOW CIRCLES")
        {
            // Only the caption changes here; setModel later saves HIDE CIRCLES as dot = 1 and SHOW
            // CIRCLES as 0.
            dotToggleText.text = "HIDE CIRCLES";
        }
        else
        {
            dotToggleText.text = "SHOW CIRCLES";
        }
    }

    // Color Menu controls

    public void TitleColorRedMinus()
    {
        // The label must hold an integer from 0 to 255, or byte.Parse throws and neither the label
        // nor the colour changes.
        byte myColor = byte.Parse(titleRvalue.text);
        // Steps down one place on the ladder 0, 7, 15, 23 … 247, 255: 255 becomes 247, 15 becomes
        // 7 and 7 becomes 0. Values 0 to 6 are left alone, so the subtraction never wraps below
        // zero.
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            } else
            {
                myColor -= 8;
            }
            // The label is written first so the colour is rebuilt from the new red value together
            // with the unchanged green and blue labels; alpha is always fully opaque.
            titleRvalue.text = myColor.ToString();
            byte myG = byte.Parse(titleGvalue.text);
            byte myB = byte.Parse(titleBvalue.text);
            titleText.color = new Color32(myColor, myG, myB, 255);
        }

    }

    public void TitleColorRedPlus()
    {
        byte myColor = byte.Parse(titleRvalue.text);
        // Mirror of the minus step: 0 becomes 7, 7 becomes 15, and 247 becomes 255. Values of 248
        // or above are left as they are, so adding 8 never passes 255.
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }else
            {
                myColor += 8;
            }
            
            titleRvalue.text = myColor.ToString();
            byte myG = byte.Parse(titleGvalue.text);
            byte myB = byte.Parse(titleBvalue.text);
            titleText.color = new Color32(myColor, myG, myB, 255);
        }
    }

    /// <summary>
    /// Same stepping rule as the red handlers, applied to the green label, with red and blue read
    /// back from their labels to rebuild the title colour.
    /// </summary>
    public void TitleColorGreenMinus()
    {
        byte myColor = byte.Parse(titleGvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            titleGvalue.text = myColor.ToString();
            byte myR = byte.Parse(titleRvalue.text);
            byte myB = byte.Parse(titleBvalue.text);
            titleText.color = new Color32(myR, myColor, myB, 255);
        }

    }

    public void TitleColorGreenPlus()
    {
        byte myColor = byte.Parse(titleGvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }
            titleGvalue.text = myColor.ToString();
            byte myR = byte.Parse(titleRvalue.text);
            byte myB = byte.Parse(titleBvalue.text);
            titleText.color = new Color32(myR, myColor, myB, 255);
        }
    }

    /// <summary>
    /// Same stepping rule on the blue label; the Color32 argument order stays red, green, blue even
    /// though green is parsed first.
    /// </summary>
    public void TitleColorBlueMinus()
    {
        byte myColor = byte.Parse(titleBvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            titleBvalue.text = myColor.ToString();
            byte myG = byte.Parse(titleGvalue.text);
            byte myR = byte.Parse(titleRvalue.text);
            titleText.color = new Color32(myR, myG, myColor, 255);
        }

    }

    public void TitleColorBluePlus()
    {
        byte myColor = byte.Parse(titleBvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }
            titleBvalue.text = myColor.ToString();
            byte myG = byte.Parse(titleGvalue.text);
            byte myR = byte.Parse(titleRvalue.text);
            titleText.color = new Color32(myR, myG, myColor, 255);
        }
    }

    /// <summary>
    /// The body text set repeats the title handlers exactly, using the text labels and applying the
    /// result to textText.
    /// </summary>
    public void TextColorRedMinus()
    {
        byte myColor = byte.Parse(textRvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            textRvalue.text = myColor.ToString();
            byte myG = byte.Parse(textGvalue.text);
            byte myB = byte.Parse(textBvalue.text);
            textText.color = new Color32(myColor, myG, myB, 255);
        }

    }

    public void TextColorRedPlus()
    {
        byte myColor = byte.Parse(textRvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }

            textRvalue.text = myColor.ToString();
            byte myG = byte.Parse(textGvalue.text);
            byte myB = byte.Parse(textBvalue.text);
            textText.color = new Color32(myColor, myG, myB, 255);
        }
    }

    public void TextColorGreenMinus()
    {
        byte myColor = byte.Parse(textGvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            textGvalue.text = myColor.ToString();
            byte myR = byte.Parse(textRvalue.text);
            byte myB = byte.Parse(textBvalue.text);
            textText.color = new Color32(myR, myColor, myB, 255);
        }

    }

    public void TextColorGreenPlus()
    {
        byte myColor = byte.Parse(textGvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }
            textGvalue.text = myColor.ToString();
            byte myR = byte.Parse(textRvalue.text);
            byte myB = byte.Parse(textBvalue.text);
            textText.color = new Color32(myR, myColor, myB, 255);
        }
    }

    public void TextColorBlueMinus()
    {
        byte myColor = byte.Parse(textBvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            textBvalue.text = myColor.ToString();
            byte myG = byte.Parse(textGvalue.text);
            byte myR = byte.Parse(textRvalue.text);
            textText.color = new Color32(myR, myG, myColor, 255);
        }

    }

    public void TextColorBluePlus()
    {
        byte myColor = byte.Parse(textBvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }
            textBvalue.text = myColor.ToString();
            byte myG = byte.Parse(textGvalue.text);
            byte myR = byte.Parse(textRvalue.text);
            textText.color = new Color32(myR, myG, myColor, 255);
        }
    }

    /// <summary>
    /// The special handlers step their label on the same ladder but set no colour; their values
    /// reach PlayerPrefs only through setModel.
    /// </summary>
    public void SpecialColorRedMinus()
    {
        byte myColor = byte.Parse(specialRvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            specialRvalue.text = myColor.ToString();

        }
    }

    /// <summary>
    /// With the default special value of 167, one press gives 175 and ten more presses reach the
    /// cap of 255.
    /// </summary>
    public void SpecialColorRedPlus()
    {
        byte myColor = byte.Parse(specialRvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }

            specialRvalue.text = myColor.ToString();

        }
    }

    public void SpecialColorGreenMinus()
    {
        byte myColor = byte.Parse(specialGvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            specialGvalue.text = myColor.ToString();

        }
    }

    public void SpecialColorGreenPlus()
    {
        byte myColor = byte.Parse(specialGvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }
            specialGvalue.text = myColor.ToString();
        }
    }

    public void SpecialColorBlueMinus()
    {
        byte myColor = byte.Parse(specialBvalue.text);
        if (myColor > 6)
        {
            if (myColor == 7)
            {
                myColor = 0;
            }
            else
            {
                myColor -= 8;
            }
            specialBvalue.text = myColor.ToString();

        }
    }

    public void SpecialColorBluePlus()
    {
        byte myColor = byte.Parse(specialBvalue.text);
        if (myColor < 248)
        {
            if (myColor == 0)
            {
                myColor = 7;
            }
            else
            {
                myColor += 8;
            }
            specialBvalue.text = myColor.ToString();
        }
    }

    // Everything coming after this point is controlling the positioning of Text

    public void moveTitleUp()
    {
        // Title and text move one unit per press along the world axes, whatever rotation their
        // parents have.
        Vector3 moveVector = new Vector3(0f, 1f, 0f);
        theTitle.transform.Translate(moveVector, Space.World);
    }

    public void moveTitleDown()
    {
        Vector3 moveVector = new Vector3(0f, -1f, 0f);
        theTitle.transform.Translate(moveVector, Space.World);
    }

    public void moveTitleLeft()
    {
        Vector3 moveVector = new Vector3(-1f, 0f, 0f);
        theTitle.transform.Translate(moveVector, Space.World);
    }

    public void moveTitleRight()
    {
        Vector3 moveVector = new Vector3(1f, 0f, 0f);
        theTitle.transform.Translate(moveVector, Space.World);
    }

    public void moveTextUp()
    {
        Vector3 moveVector = new Vector3(0f, 1f, 0f);
        theText.transform.Translate(moveVector, Space.World);
    }

    public void moveTextDown()
    {
        Vector3 moveVector = new Vector3(0f, -1f, 0f);
        theText.transform.Translate(moveVector, Space.World);
    }

    public void moveTextLeft()
    {
        Vector3 moveVector = new Vector3(-1f, 0f, 0f);
        theText.transform.Translate(moveVector, Space.World);
    }

    public void moveTextRight()
    {
        Vector3 moveVector = new Vector3(1f, 0f, 0f);
        theText.transform.Translate(moveVector, Space.World);
    }

    /// <summary>
    /// Each press changes the font size by one point; no lower or upper limit is applied here.
    /// </summary>
    public void titleShrink()
    {
        titleText.fontSize--;
    }

    public void titleGrow()
    {
        titleText.fontSize++;
    }

    public void textShrink()
    {
        textText.fontSize--;
    }

    public void textGrow()
    {
        textText.fontSize++;
    }

    /// <summary>
    /// Restores fixed text defaults: sizes of 64 and 42, zero local offsets and white for both
    /// texts. The colour labels are rewritten to match, so the next plus or minus press continues
    /// from 255. The special set returns to 0, 167, 255, all on the 8-step ladder since 167 = 7 + 8
    /// × 20. Map and circle captions are left unchanged.
    /// </summary>
    public void textReset()
    {
        titleText.fontSize = 64;
        textText.fontSize = 42;
        theTitle.transform.localPosition = new Vector3(0f, 0f, 0f);
        theText.transform.localPosition = new Vector3(0f, 0f, 0f);
        textText.color = new Color32(255, 255, 255, 255);
        titleText.color = new Color32(255, 255, 255, 255);
        titleRvalue.text = "255";
        titleGvalue.text = "255";
        titleBvalue.text = "255";
        textRvalue.text = "255";
        textGvalue.text = "255";
        textBvalue.text = "255";
        specialRvalue.text = "0";
        specialGvalue.text = "167";
        specialBvalue.text = "255";
    }

    // All of the rest of the script is for moving the 3D model of the scene

    public void moveModelUp()
    {
        // The model moves in half-unit steps along the world axes; In and Out move it along world
        // z.
        Vector3 moveVector = new Vector3(0f, .5f, 0f);
        theModel.transform.Translate(moveVector, Space.World);
    }

    public void moveModelDown()
    {
        Vector3 moveVector = new Vector3(0f, -.5f, 0f);
        theModel.transform.Translate(moveVector, Space.World);
    }

    public void moveModelLeft()
    {
        Vector3 moveVector = new Vector3(-.5f, 0f, 0f);
        theModel.transform.Translate(moveVector, Space.World);
    }
    
    public void moveModelRight()
    {
        Vector3 moveVector = new Vector3(.5f, 0f, 0f);
        theModel.transform.Translate(moveVector, Space.World);
    }

    public void moveModelIn()
    {
        Vector3 moveVector = new Vector3(0f, 0f, .5f);
        theModel.transform.Translate(moveVector, Space.World);
    }

    public void moveModelOut()
    {
        Vector3 moveVector = new Vector3(0f, 0f, -.5f);
        theModel.transform.Translate(moveVector, Space.World);
    }

    public void rotateModelLeft()
    {
        // Left and right spin the model one degree about its own z axis, while up and down tilt it
        // one degree about the world x axis, so the tilt axis does not follow the model's own
        // turning.
        Vector3 rotateVector = new Vector3(0f, 0f, -1f);
        theModel.transform.Rotate(rotateVector, Space.Self);
    }

    public void rotateModelRight()
    {
        Vector3 rotateVector = new Vector3(0f, 0f, 1f);
        theModel.transform.Rotate(rotateVector, Space.Self);
    }

    public void rotateModelUp()
    {
        Vector3 rotateVector = new Vector3(-1f, 0f, 0f);
        theModel.transform.Rotate(rotateVector, Space.World);
    }
    
    public void rotateModelDown()
    {
        Vector3 rotateVector = new Vector3(1f, 0f, 0f);
        theModel.transform.Rotate(rotateVector, Space.World);
    }

    public void resetModel()
    {
        // Places the model at a fixed world position and a fixed Euler rotation of x −90 and z
        // 225, then shows theSet again, undoing the hide done by setModel.
        theModel.transform.position = new Vector3(-1f, -40f, 180f);
        Vector3 myModelRotation = new Vector3(-90f, 0f, 225f);
        theModel.transform.rotation = Quaternion.Euler(myModelRotation);
        theSet.SetActive(true);

    }

    /// <summary>
    /// Saves the model's world position and rotation, the local positions of title and text, both
    /// font sizes and all nine colour labels to PlayerPrefs, then hides theSet and the four menu
    /// objects and records the map and circle states.
    /// </summary>
    public void setModel()
    {
        Vector3 myModelPosition = theModel.transform.position;
        PlayerPrefs.SetFloat ("modelX", myModelPosition.x);
        PlayerPrefs.SetFloat ("modelY", myModelPosition.y);
        PlayerPrefs.SetFloat ("modelZ", myModelPosition.z);
        // The rotation is stored as its four quaternion components rather than Euler angles, so it
        // can be rebuilt exactly with no angle conversion.
        Quaternion myModelRotation = theModel.transform.rotation;
        PlayerPrefs.SetFloat ("modelrotX", myModelRotation.x);
        PlayerPrefs.SetFloat ("modelrotY", myModelRotation.y);
        PlayerPrefs.SetFloat ("modelrotZ", myModelRotation.z);
        PlayerPrefs.SetFloat ("modelrotW", myModelRotation.w);

        // Title and text are saved by localPosition, the same space textReset zeroes, while the
        // model is saved by world position.
        Vector3 myTitlePosition = theTitle.transform.localPosition;
        PlayerPrefs.SetFloat("titleX", myTitlePosition.x);
        PlayerPrefs.SetFloat("titleY", myTitlePosition.y);
        PlayerPrefs.SetFloat("titleZ", myTitlePosition.z);
        Vector3 myTextPosition = theText.transform.localPosition;
        PlayerPrefs.SetFloat("textX", myTextPosition.x);
        PlayerPrefs.SetFloat("textY", myTextPosition.y);
        PlayerPrefs.SetFloat("textZ", myTextPosition.z);

        PlayerPrefs.SetInt("titleF", titleText.fontSize);
        PlayerPrefs.SetInt("textF", textText.fontSize);

        // The labels are parsed as int here; the colour handlers and textReset only ever write
        // values from 0 to 255 into them.
        int myR = int.Parse(titleRvalue.text);
        int myG = int.Parse(titleGvalue.text);
        int myB = int.Parse(titleBvalue.text);

        PlayerPrefs.SetInt("titleR", myR);
        PlayerPrefs.SetInt("titleG", myG);
        PlayerPrefs.SetInt("titleB", myB);

        myR = int.Parse(textRvalue.text);
        myG = int.Parse(textGvalue.text);
        myB = int.Parse(textBvalue.text);

        PlayerPrefs.SetInt("textR", myR);
        PlayerPrefs.SetInt("textG", myG);
        PlayerPrefs.SetInt("textB", myB);

        myR = int.Parse(specialRvalue.text);
        myG = int.Parse(specialGvalue.text);
        myB = int.Parse(specialBvalue.text);

        PlayerPrefs.SetInt("specialR", myR);
        PlayerPrefs.SetInt("specialG", myG);
        PlayerPrefs.SetInt("specialB", myB);

        // The menus are hidden only after every label has been read, so all values are captured
        // before anything changes.
        theSet.SetActive(false);
        ControlMenu.SetActive(false);
        TextMenu.SetActive(false);
        ColorMenu.SetActive(false);
        ColorLabels.SetActive(false);

        // The captions name the next action, so SHOW MAP means the map is hidden and is saved as
        // 0, and any other caption saves 1.
        if (mapToggleText.text == "SHOW MAP")
        {
            PlayerPrefs.SetInt("map", 0);
        } else
        {
            PlayerPrefs.SetInt("map", 1);
        }

        if (dotToggleText.text == "SHOW CIRCLES")
        {
            PlayerPrefs.SetInt("dot", 0);
        } else
        {
            PlayerPrefs.SetInt("dot", 1);
        }



    }
}
