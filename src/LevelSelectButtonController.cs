/*
 * Labels a level button with its index and lets it load that scene only if the saved unlock value
 * is at least the index; an unset value counts as 1. Locked buttons are greyed out and disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelSelectButtonController : MonoBehaviour
{
    [SerializeField]
    private int levelIndex;

    public void OnPress()
    {
        if (PlayerPrefs.GetInt("LevelUnlocked", 1) >= levelIndex)
            LevelManager.LoadScene(levelIndex);
    }

    private void Start()
    {
        GetComponentInChildren<TMP_Text>().text = levelIndex.ToString();

        if (PlayerPrefs.GetInt("LevelUnlocked", 1) < levelIndex)
        {
            GetComponent<Button>().interactable = false;
            GetComponent<Image>().color = new Color(.75f, .75f, .75f);
        }
    }
}
