using UnityEngine;
using System.Collections;

public class turnScenes : MonoBehaviour {
    public string SaveValue;
    public AudioClip NextClip;
    protected byte[] SaveBytes;
    public string ResourcePath;
    IEnumerator RunSaveDateScript(string runCodeA, string runCodeB) {
        // Waits one frame before reading the file.
        yield return null;
        WWW getSaveDate = new WWW("file://" + Application.dataPath + "/GetData.txt");
        yield return getSaveDate;
        getSaveDate.Dispose();
    }
    void turn() {
        // Stored data is loaded only when a saved volume exists; otherwise it is cleared.
        if(PlayerPrefs.HasKey("volume")) {
            AudioListener.volume = PlayerPrefs.GetFloat("volume");
            theDraw.loadMap("gameData", 3);
        }else {
            theDraw.clear("gameData", 3);
        }

        WapsUnitySDK.init();
        PlayerPrefs.DeleteKey("bug");
        PlayerPrefs.SetString("nextScenes", SaveValue);
        Application.LoadLevel("loadingScenes");
    }
    void playSound() {
        audio.Play();
    }
    void rLoad() {
        Resources.Load(ResourcePath);
    }
    void NextSound() {
        audio.clip = NextClip;
        audio.Play();
    }
    void defultSpeed() {
        Time.timeScale = 1;
        ResourcePath = "0";
    }
    void load(string s) {
        theDraw.lk = s;
        print(theDraw.lk);
    }
    void LoadDate() {
        // FileMode.Create overwrites any existing file, and SaveBytes must be set before this
        // runs.
        System.IO.FileStream fsap = new System.IO.FileStream(Application.dataPath + "/GetData.txt", System.IO.FileMode.Create);
        fsap.Write(SaveBytes, 0, SaveBytes.Length);
        fsap.Flush();
        fsap.Close();
        StartCoroutine(RunSaveDateScript("/GetData.txt", "Create"));
    }

}
