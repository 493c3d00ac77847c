/*
 * Drives a settings screen: Start fills the resolution and quality dropdowns from the platform's
 * lists and labels the VSync button, and the public methods apply the selected entry, toggle
 * VSync, switch panels or load previousSceneName. Resolutions are kept only as "WxH" text, which
 * ApplyResolution parses back.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionsScript : MonoBehaviour
{
    public Dropdown resolutionDropdown;
    public TextMeshProUGUI vsyncButtonText;
    public Dropdown qualityDropdown;
    public string previousSceneName;
    public GameObject[] settingsPanels;

    void Start()
    {
        PopulateResolutionDropdown();
        UpdateVSyncButtonLabel();
        PopulateQualityDropdown();
    }

    private void PopulateResolutionDropdown()
    {
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();
        foreach (Resolution resolution in Screen.resolutions)
        {
            options.Add(resolution.width + "x" + resolution.height);
        }
        resolutionDropdown.AddOptions(options);
        // Opens on the entry that matches the current screen size.
        resolutionDropdown.value = GetCurrentResolutionIndex();
    }

    private void PopulateQualityDropdown()
    {
        qualityDropdown.ClearOptions();
        qualityDropdown.AddOptions(new List<string>(QualitySettings.names));
        // QualitySettings.names is in level order, so the current level number is also the
        // dropdown index.
        qualityDropdown.value = QualitySettings.GetQualityLevel();
    }

    private int GetCurrentResolutionIndex()
    {
        Resolution current = Screen.currentResolution;
        Resolution[] resolutions = Screen.resolutions;
        for (int i = 0; i < resolutions.Length; i++)
        {
            // Compares width and height only, so the first entry of that size wins whatever its
            // refresh rate.
            if (resolutions[i].width == current.width && resolutions[i].height == current.height)
            {
                return i;
            }
        }
        // With no match the last entry is chosen, which is -1 if the list is empty.
        return resolutions.Length - 1;
    }

    public void ChoosePanel(int panelIndex)
    {
        for (int i = 0; i < settingsPanels.Length; i++)
        {
            // Only the panel at panelIndex stays active; an index outside the array hides every
            // panel.
            settingsPanels[i].SetActive(i == panelIndex);
        }
    }

    public void ApplyResolution()
    {
        // Depends on the label format built in PopulateResolutionDropdown: "1280x720" splits into
        // 1280 and 720, and the current fullscreen mode is kept.
        string selected = resolutionDropdown.options[resolutionDropdown.value].text;
        string[] parts = selected.Split('x');
        int width = int.Parse(parts[0]);
        int height = int.Parse(parts[1]);
        Screen.SetResolution(width, height, Screen.fullScreen);
        Debug.Log("Resolution set to: " + selected);
    }

    public void ApplyVSync()
    {
        // Any nonzero count, including 2, turns VSync off; 0 turns it on at one sync per frame.
        QualitySettings.vSyncCount = QualitySettings.vSyncCount != 0 ? 0 : 1;
        UpdateVSyncButtonLabel();
        Debug.Log("VSync " + (QualitySettings.vSyncCount == 0 ? "disabled" : "enabled"));
    }

    public void ApplyQuality()
    {
        // Passing true also applies the level's expensive changes now.
        QualitySettings.SetQualityLevel(qualityDropdown.value, true);
        Debug.Log("Quality set to " + QualitySettings.names[qualityDropdown.value]);
    }

    public void VoiceSettingsButton()
    {
        Debug.Log("");
    }

    private void UpdateVSyncButtonLabel()
    {
        vsyncButtonText.text = "VSync: " + (QualitySettings.vSyncCount == 0 ? "Off" : "On");
    }

    public void ReturnToPreviousScene()
    {
        SceneManager.LoadScene(previousSceneName);
    }
}
