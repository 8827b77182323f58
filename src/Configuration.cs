/*
 * Lazily created singleton that reads and writes player settings and progress in PlayerPrefs, each
 * under its own key with a first-launch default, and keeps the current scene kind in memory only.
 */
using UnityEngine;
public class Configuration
{
    static Configuration g_instance;



    /// <summary>
    /// Clears every stored preference, not only this class's keys, then resets the store.
    /// </summary>
    public void resetGame()
    {
        Debug.LogError("********************   RESET GAME   ********************");
        PlayerPrefs.DeleteAll();
        Market.Store.Instance.resetStore();
    }


    public static Configuration Instance
    {
        get
        {
            if (g_instance == null)
                g_instance = new Configuration();
            return g_instance;
        }
    }


    public eInputMode getInputMode()
    {
        return (eInputMode)PlayerPrefs.GetInt("InputMode", 0);
    }
    public void setInputMode(eInputMode pMode)
    {
        PlayerPrefs.SetInt("InputMode", (int)pMode);
    }



    public eSkaterType getSkaterType()
    {
        return (eSkaterType)PlayerPrefs.GetInt("SkaterType", 0);
    }

    public void setSkaterType(eSkaterType pType)
    {
        PlayerPrefs.SetInt("SkaterType", (int)pType);
    }



    public int getCamara()
    {
        // The camera index defaults to 3, so CameraController needs at least four entries on first
        // launch.
        return PlayerPrefs.GetInt("Camara", 3);
    }

    public void setCamara(int pCamara)
    {
        PlayerPrefs.SetInt("Camara", pCamara);
    }

    public void setInputSelectionShowed()
    {
        PlayerPrefs.SetInt("InputSelection", 1);
    }
    public bool getInputSelectionShowed()
    {
        return PlayerPrefs.GetInt("InputSelection", 0) == 1;
    }



    /// <summary>
    /// Toggles the stored flag and returns the new value; sound counts as on when nothing is
    /// stored.
    /// </summary>
    public bool changeSound()
    {
        bool _value = !getSound();
        PlayerPrefs.SetInt("Sound", _value ? 1 : 0);
        return _value;
    }
    public bool getSound()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }



    public bool getLoginLeaderboardShowed()
    {
        return PlayerPrefs.GetInt("LoginLeaderboardShowed", 0) == 1;
    }
    public void setLoginLeaderboardShowed()
    {
        PlayerPrefs.SetInt("LoginLeaderboardShowed", 1);
    }



    public bool getTutorialShowed()
    {
        return PlayerPrefs.GetInt("TutorialShowed", 0) == 1;
    }
    public void setTutorialShowed()
    {
        PlayerPrefs.SetInt("TutorialShowed", 1);
    }

    public int getBestScore()
    {
        return PlayerPrefs.GetInt("BestScore", 0);
    }


    /// <summary>
    /// Only a higher score replaces the best; equal or lower ones are ignored.
    /// </summary>
    public void reportScore(int pScore)
    {
        if (PlayerPrefs.GetInt("BestScore", 0) < pScore)
        {
            Debug.Log("set best score " + pScore);
            PlayerPrefs.SetInt("BestScore", pScore);
        }
    }

    /// <summary>
    /// The scene kind is not saved, so it starts at its default value on each launch.
    /// </summary>
    eScene _scene;
    public void setInMainMenu()
    {
        _scene = eScene.mainmenu;
    }
    public void setInGameOver()
    {
        _scene = eScene.gameover;
    }
    public void setInGame()
    {
        _scene = eScene.ingame;
    }
    public void setIntutorial()
    {
        _scene = eScene.tutorial;
    }
    public void setInSkaterSelection()
    {
        _scene = eScene.skaterselection;
    }
    public eScene getScene()
    {
        return _scene;
    }

    /// <summary>
    /// While both the unlock-all and remove-ads tickets have quantity zero, each call raises the
    /// stored count by one, starting from 1.
    /// </summary>
    public bool getShowUnlockGui()
    {
        bool _value = false;

        if (Market.Store.Instance.FindTicket("unlockall").Quantity == 0 &&
            Market.Store.Instance.FindTicket("removeads").Quantity == 0)
        {
            int _count = PlayerPrefs.GetInt("UnlockGuiCount", 1);

            PlayerPrefs.SetInt("UnlockGuiCount", _count + 1);
        }

        return _value;
    }
}
