/*
 * Shows "collected / total" in a TextMeshPro label, using counts read from LevelController every
 * frame. It also cycles three UI images so one is visible at a time, switching every
 * imageChangeInterval seconds. Start finds the label and the images by object name and hides the
 * images. Because nextImageTime starts at 0, the first Update already shows Image1.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CollectableCounter : MonoBehaviour
{
    public float imageChangeInterval = 0.5f;

    TextMeshProUGUI countText;
    int collectedCounter;
    int totalCounter;
    /// <summary>
    /// Counts every switch; its remainder modulo 3 picks the visible image.
    /// </summary>
    int imagecounter;

    Image fragment1;
    Image fragment2;
    Image fragment3;
    float nextImageTime;

    LevelController lvlController;

    void Start()
    {
        lvlController = FindObjectOfType<LevelController>();
        GetCountText();
        GetFragmentImages();
        nextImageTime = 0;
        imagecounter = 0;
    }

    void Update()
    {
        collectedCounter = lvlController.fragmentsCollected;
        totalCounter = lvlController.fragmentsInScene;
        DisplayCount();
        ChangeFragmentImages();
    }

    void GetCountText()
    {
        // If several labels share the name, the last one found wins. If none is found, countText
        // stays null and DisplayCount writes nothing.
        TextMeshProUGUI[] texts = GameObject.FindObjectsOfType<TextMeshProUGUI>();

        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].name == "CollectableCounterText")
            {
                countText = texts[i];
            }
        }
    }

    void DisplayCount()
    {
        if (countText)
        {
            countText.text = collectedCounter.ToString() + " / " + totalCounter.ToString();
        }
    }

    void GetFragmentImages()
    {
        // FindObjectsOfType without arguments skips inactive objects, so the three images must be
        // active at scene start to be found. All three must exist, or the SetActive calls below
        // fail.
        Image[] UIElements = FindObjectsOfType<Image>();
        for (int i = 0; i < UIElements.Length;i++)
        {
            if (UIElements[i].name == "Image1")
            {
                Debug.Log("Image1 Found");
                fragment1 = UIElements[i];
                continue;
            }
            if (UIElements[i].name == "Image2")
            {
                fragment2 = UIElements[i];
                continue;
            }
            if (UIElements[i].name == "Image3")
            {
                fragment3 = UIElements[i];
                continue;
            }
        }
        fragment1.gameObject.SetActive(false);
        fragment2.gameObject.SetActive(false);
        fragment3.gameObject.SetActive(false);
    }

    void ChangeFragmentImages()
    {
        if (Time.time >= nextImageTime)
        {
            // The next switch is timed from the current time, not the previous target. A long
            // frame therefore delays later switches instead of firing several at once.
            nextImageTime = Time.time + imageChangeInterval;
            DisplayImage();
            imagecounter++;
        }
    }

    void DisplayImage()
    {
        // The counter runs 0, 1, 2, 3, 4 and shows Image1, Image2, Image3, Image1, Image2. Default
        // is only reachable with a negative counter.
        switch (imagecounter % 3)
        {
            case 0:
                fragment1.gameObject.SetActive(true);
                fragment2.gameObject.SetActive(false);
                fragment3.gameObject.SetActive(false);
                break;
            case 1:
                fragment1.gameObject.SetActive(false);
                fragment2.gameObject.SetActive(true);
                fragment3.gameObject.SetActive(false);
                break;
            case 2:
                fragment1.gameObject.SetActive(false);
                fragment2.gameObject.SetActive(false);
                fragment3.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
